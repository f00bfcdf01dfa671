namespace Trios.Properties {
    using System;
    
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Requested value not attained.
        /// </summary>
        public static string RequestedValueNotAttainedTooltip {
            get {
                return ResourceManager.GetString("RequestedValueNotAttainedTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Required.
        /// </summary>
        public static string Required {
            get {
                return ResourceManager.GetString("Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry must be created via Disposable Model..
        /// </summary>
        public static string RequireDisposableGeometry {
            get {
                return ResourceManager.GetString("RequireDisposableGeometry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap reset {
            get {
                object obj = ResourceManager.GetObject("reset", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error resetting object to its defaults..
        /// </summary>
        public static string ResetObjectToDefaultsFailed {
            get {
                return ResourceManager.GetString("ResetObjectToDefaultsFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset the preferences of the instrument to their original defaults..
        /// </summary>
        public static string ResetToDefaults_Description {
            get {
                return ResourceManager.GetString("ResetToDefaults_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset To Defaults....
        /// </summary>
        public static string ResetToDefaults_DisplayName {
            get {
                return ResourceManager.GetString("ResetToDefaults_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error resetting preferences to their defaults..
        /// </summary>
        public static string ResetToDefaultsFailed {
            get {
                return ResourceManager.GetString("ResetToDefaultsFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ResetX {
            get {
                object obj = ResourceManager.GetObject("ResetX", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ResetY {
            get {
                object obj = ResourceManager.GetObject("ResetY", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap resources_preferences {
            get {
                object obj = ResourceManager.GetObject("resources_preferences", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP Addresses Allowed.
        /// </summary>
        public static string RestApiSettings_AllowedIpAddresses {
            get {
                return ResourceManager.GetString("RestApiSettings_AllowedIpAddresses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Separate IP Addresses with a comma..
        /// </summary>
        public static string RestApiSettings_AllowedIpAddressesHelp {
            get {
                return ResourceManager.GetString("RestApiSettings_AllowedIpAddressesHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow remote connections to the API. Enable to modify access list below..
        /// </summary>
        public static string RestApiSettings_AllowRemoteConnections {
            get {
                return ResourceManager.GetString("RestApiSettings_AllowRemoteConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to API Documentation.
        /// </summary>
        public static string RestApiSettings_ApiDocumentation {
            get {
                return ResourceManager.GetString("RestApiSettings_ApiDocumentation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to See the documentation for the TRIOS Remote connection..
        /// </summary>
        public static string RestApiSettings_ApiDocumentationOpen {
            get {
                return ResourceManager.GetString("RestApiSettings_ApiDocumentationOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No browser is running..
        /// </summary>
        public static string RestApiSettings_ApiDocBrowserNotRunning {
            get {
                return ResourceManager.GetString("RestApiSettings_ApiDocBrowserNotRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection Type.
        /// </summary>
        public static string RestApiSettings_ConnectionType {
            get {
                return ResourceManager.GetString("RestApiSettings_ConnectionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable JWT Authentication.
        /// </summary>
        public static string RestApiSettings_EnableJwtAuthentication {
            get {
                return ResourceManager.GetString("RestApiSettings_EnableJwtAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable TRIOS Remote.
        /// </summary>
        public static string RestApiSettings_EnableRestApi {
            get {
                return ResourceManager.GetString("RestApiSettings_EnableRestApi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error applying TRIOS Remote settings:.
        /// </summary>
        public static string RestApiSettings_ErrorApplyingSettings {
            get {
                return ResourceManager.GetString("RestApiSettings_ErrorApplyingSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allowing remote connections requires TRIOS to be run as Administrator. Please restart TRIOS as Administrator..
        /// </summary>
        public static string RestApiSettings_RemoteAccessRequiresAdmin {
            get {
                return ResourceManager.GetString("RestApiSettings_RemoteAccessRequiresAdmin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Administrator Access Required.
        /// </summary>
        public static string RestApiSettings_RemoteAccessRequiresAdminTitle {
            get {
                return ResourceManager.GetString("RestApiSettings_RemoteAccessRequiresAdminTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error starting TRIOS Remote:.
        /// </summary>
        public static string RestApiSettings_ErrorStarting {
            get {
                return ResourceManager.GetString("RestApiSettings_ErrorStarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error stopping TRIOS Remote:.
        /// </summary>
        public static string RestApiSettings_ErrorStopping {
            get {
                return ResourceManager.GetString("RestApiSettings_ErrorStopping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string RestApiSettings_ErrorTitle {
            get {
                return ResourceManager.GetString("RestApiSettings_ErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string RestApiSettings_ErrorTitle_Generic {
            get {
                return ResourceManager.GetString("RestApiSettings_ErrorTitle_Generic", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error opening browser:.
        /// </summary>
        public static string RestApiSettings_ErrorOpeningBrowser {
            get {
                return ResourceManager.GetString("RestApiSettings_ErrorOpeningBrowser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error opening email client:.
        /// </summary>
        public static string RestApiSettings_ErrorOpeningEmail {
            get {
                return ResourceManager.GetString("RestApiSettings_ErrorOpeningEmail", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please specify at least one valid IP Address for remote connections to TRIOS..
        /// </summary>
        public static string RestApiSettings_InvalidIpAddress {
            get {
                return ResourceManager.GetString("RestApiSettings_InvalidIpAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid IP Address.
        /// </summary>
        public static string RestApiSettings_InvalidIpAddressTitle {
            get {
                return ResourceManager.GetString("RestApiSettings_InvalidIpAddressTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify a valid port number (between &apos;1024&apos; and &apos;65535&apos;)..
        /// </summary>
        public static string RestApiSettings_InvalidPort {
            get {
                return ResourceManager.GetString("RestApiSettings_InvalidPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Port Number.
        /// </summary>
        public static string RestApiSettings_InvalidPortTitle {
            get {
                return ResourceManager.GetString("RestApiSettings_InvalidPortTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please supply a valid (32-byte, hexadecimal string) &apos;Secret Key&apos;..
        /// </summary>
        public static string RestApiSettings_InvalidSecretKey {
            get {
                return ResourceManager.GetString("RestApiSettings_InvalidSecretKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Shared Secret Key.
        /// </summary>
        public static string RestApiSettings_InvalidSecretKeyTitle {
            get {
                return ResourceManager.GetString("RestApiSettings_InvalidSecretKeyTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to JWT Authentication.
        /// </summary>
        public static string RestApiSettings_JwtAuthentication {
            get {
                return ResourceManager.GetString("RestApiSettings_JwtAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secret Key is required when JWT Authentication is enabled..
        /// </summary>
        public static string RestApiSettings_KeyedOptionRequired {
            get {
                return ResourceManager.GetString("RestApiSettings_KeyedOptionRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input Required.
        /// </summary>
        public static string RestApiSettings_KeyedOptionRequiredTitle {
            get {
                return ResourceManager.GetString("RestApiSettings_KeyedOptionRequiredTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show how to use the TRIOS Remote with python.
        /// </summary>
        public static string RestApiSettings_LaunchDemo {
            get {
                return ResourceManager.GetString("RestApiSettings_LaunchDemo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Listener Not Started.
        /// </summary>
        public static string RestApiSettings_LicenseListenerDenied {
            get {
                return ResourceManager.GetString("RestApiSettings_LicenseListenerDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Error.
        /// </summary>
        public static string RestApiSettings_LicenseListenerDeniedTitle {
            get {
                return ResourceManager.GetString("RestApiSettings_LicenseListenerDeniedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not have a license for use of the {0} with TRIOS Remote..
        /// </summary>
        public static string RestApiSettings_ListenerDeniedBannerNoSerial {
            get {
                return ResourceManager.GetString("RestApiSettings_ListenerDeniedBannerNoSerial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instrument with serial number {0} do not have a license for use with TRIOS Remote..
        /// </summary>
        public static string RestApiSettings_ListenerDeniedBannerWithSerial {
            get {
                return ResourceManager.GetString("RestApiSettings_ListenerDeniedBannerWithSerial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local Host Access Only.
        /// </summary>
        public static string RestApiSettings_LocalhostOnly {
            get {
                return ResourceManager.GetString("RestApiSettings_LocalhostOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage TRIOS Remote Users.
        /// </summary>
        public static string RestApiSettings_ManageUsers {
            get {
                return ResourceManager.GetString("RestApiSettings_ManageUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no demo associated with the selected instrument for this TRIOS version..
        /// </summary>
        public static string RestApiSettings_NoDemoForInstrument {
            get {
                return ResourceManager.GetString("RestApiSettings_NoDemoForInstrument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open example folder.
        /// </summary>
        public static string RestApiSettings_OpenExampleFolder {
            get {
                return ResourceManager.GetString("RestApiSettings_OpenExampleFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Request to cover {0} for use with the TRIOS Remote.
        ///
        ///Thank you,.
        /// </summary>
        public static string RestApiSettings_RequestLicenseEmailBodyNoSerial {
            get {
                return ResourceManager.GetString("RestApiSettings_RequestLicenseEmailBodyNoSerial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Request to cover the instrument with serial number {0} for use with the TRIOS Remote.
        ///
        ///Thank you,.
        /// </summary>
        public static string RestApiSettings_RequestLicenseEmailBodyWithSerial {
            get {
                return ResourceManager.GetString("RestApiSettings_RequestLicenseEmailBodyWithSerial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TRIOS Remote License Needed.
        /// </summary>
        public static string RestApiSettings_RequestLicenseEmailSubject {
            get {
                return ResourceManager.GetString("RestApiSettings_RequestLicenseEmailSubject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Request Remote License.
        /// </summary>
        public static string RestApiSettings_RequestLicenseLink {
            get {
                return ResourceManager.GetString("RestApiSettings_RequestLicenseLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port Number.
        /// </summary>
        public static string RestApiSettings_PortNumber {
            get {
                return ResourceManager.GetString("RestApiSettings_PortNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use {0} to connect to TRIOS Remote..
        /// </summary>
        public static string RestApiSettings_ListeningPortFallback {
            get {
                return ResourceManager.GetString("RestApiSettings_ListeningPortFallback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No python TRIOS client installed..
        /// </summary>
        public static string RestApiSettings_PythonClientNotFound {
            get {
                return ResourceManager.GetString("RestApiSettings_PythonClientNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Secret Key.
        /// </summary>
        public static string RestApiSettings_SecretKey {
            get {
                return ResourceManager.GetString("RestApiSettings_SecretKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the shared secret key for authenticated transactions (32-byte, hexadecimal string)..
        /// </summary>
        public static string RestApiSettings_SecretKeyHelp {
            get {
                return ResourceManager.GetString("RestApiSettings_SecretKeyHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TRIOS Remote settings successfully applied..
        /// </summary>
        public static string RestApiSettings_SettingsApplied {
            get {
                return ResourceManager.GetString("RestApiSettings_SettingsApplied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Token Expiration (sec).
        /// </summary>
        public static string RestApiSettings_TokenExpiration {
            get {
                return ResourceManager.GetString("RestApiSettings_TokenExpiration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected instrument is not the same as instrument in the file. Are you sure you want to proceed?.
        /// </summary>
        public static string Results_PromptReplaceInstrMismatch {
            get {
                return ResourceManager.GetString("Results_PromptReplaceInstrMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A test has not yet been run with this instrument. Replace data in file anyway?.
        /// </summary>
        public static string Results_PromptReplaceNotRun {
            get {
                return ResourceManager.GetString("Results_PromptReplaceNotRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results.
        /// </summary>
        public static string Results_ShortTitle {
            get {
                return ResourceManager.GetString("Results_ShortTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results.
        /// </summary>
        public static string Results_Title {
            get {
                return ResourceManager.GetString("Results_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results.
        /// </summary>
        public static string ResultsContextTitle {
            get {
                return ResourceManager.GetString("ResultsContextTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TRIOS Results.
        /// </summary>
        public static string ResultsDocDefaultName {
            get {
                return ResourceManager.GetString("ResultsDocDefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: There was a problem creating specified results file..
        /// </summary>
        public static string ResultsDocFailedToCreateResultsFile {
            get {
                return ResourceManager.GetString("ResultsDocFailedToCreateResultsFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: Failed to pass file to the results hash..
        /// </summary>
        public static string ResultsDocFailedToPassFileHash {
            get {
                return ResourceManager.GetString("ResultsDocFailedToPassFileHash", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results files (*.tri)|*.tri|All files|*.*.
        /// </summary>
        public static string ResultsDocFilter {
            get {
                return ResourceManager.GetString("ResultsDocFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string ResultsDocPreferences_Units_Category {
            get {
                return ResourceManager.GetString("ResultsDocPreferences_Units_Category", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BugID19030_ControlChart (*.Rheo.Report)|*.Rheo.Report|Templates (*.Rheo.Template)|*.Rheo.Template|Python Files (*.py)|*.py|All files|*.*.
        /// </summary>
        public static string ResultsDocTemplateFilter {
            get {
                return ResourceManager.GetString("ResultsDocTemplateFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View skipped - not supported: {0}.
        /// </summary>
        public static string ResultsDocViewsWrapper_FastReadContent_View_skipped___not_supported___0__ {
            get {
                return ResourceManager.GetString("ResultsDocViewsWrapper_FastReadContent_View_skipped___not_supported___0__", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results File List (*.trfl)|*.trfl.
        /// </summary>
        public static string ResultsFileListFilter {
            get {
                return ResourceManager.GetString("ResultsFileListFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: Results graph not defined..
        /// </summary>
        public static string ResultsGraphNotDefined {
            get {
                return ResourceManager.GetString("ResultsGraphNotDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None of the files in the list were found..
        /// </summary>
        public static string ResultsListAllFilesMissing {
            get {
                return ResourceManager.GetString("ResultsListAllFilesMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot find the file specified.
        /// </summary>
        public static string ResultsListFileNotFound {
            get {
                return ResourceManager.GetString("ResultsListFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some of the specified files could not be found..
        /// </summary>
        public static string ResultsListSomeFilesMissing {
            get {
                return ResourceManager.GetString("ResultsListSomeFilesMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Added analysis to control chart template.
        /// </summary>
        public static string ResultsLogAddAnalysisToControlChartTemplate {
            get {
                return ResourceManager.GetString("ResultsLogAddAnalysisToControlChartTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Added one broken row at row {0} because the next data point in sequence is more than the Maximum Time Interval apart..
        /// </summary>
        public static string ResultsLogAddOneRow {
            get {
                return ResourceManager.GetString("ResultsLogAddOneRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Added {0} broken rows because the next data point in sequence is more than the Maximum Time Interval apart..
        /// </summary>
        public static string ResultsLogAddRows {
            get {
                return ResourceManager.GetString("ResultsLogAddRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Added header item to control chart graph: {0}.
        /// </summary>
        public static string ResultsLogAddStepToGraph {
            get {
                return ResourceManager.GetString("ResultsLogAddStepToGraph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjusted current analysis.
        /// </summary>
        public static string ResultsLogAdjustAnalysis {
            get {
                return ResourceManager.GetString("ResultsLogAdjustAnalysis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All variables.
        /// </summary>
        public static string ResultsLogAllVariables {
            get {
                return ResourceManager.GetString("ResultsLogAllVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted {0} from {1} annotation.
        /// </summary>
        public static string ResultsLogAnalysisAnnotationDeleted {
            get {
                return ResourceManager.GetString("ResultsLogAnalysisAnnotationDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modified {0} in {1} annotation.
        /// </summary>
        public static string ResultsLogAnalysisAnnotationModified {
            get {
                return ResourceManager.GetString("ResultsLogAnalysisAnnotationModified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Added annotation: {0}.
        /// </summary>
        public static string ResultsLogAnnotationAdded {
            get {
                return ResourceManager.GetString("ResultsLogAnnotationAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted {0} annotation.
        /// </summary>
        public static string ResultsLogAnnotationDeleted {
            get {
                return ResourceManager.GetString("ResultsLogAnnotationDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modified {0} in {1} annotation.
        /// </summary>
        public static string ResultsLogAnnotationModified {
            get {
                return ResourceManager.GetString("ResultsLogAnnotationModified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Appended one row of data for row #{0}..
        /// </summary>
        public static string ResultsLogAppendOneRow {
            get {
                return ResourceManager.GetString("ResultsLogAppendOneRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Appended {0} rows with data data for rows #{1}-#{2}..
        /// </summary>
        public static string ResultsLogAppendRows {
            get {
                return ResourceManager.GetString("ResultsLogAppendRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Applied analysis: {0}.
        /// </summary>
        public static string ResultsLogApplyAnalysis {
            get {
                return ResourceManager.GetString("ResultsLogApplyAnalysis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removed analysis: {0}.
        /// </summary>
        public static string ResultsLogApplyAnalysisUndo {
            get {
                return ResourceManager.GetString("ResultsLogApplyAnalysisUndo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clamp data changed.
        /// </summary>
        public static string ResultsLogClampChanged {
            get {
                return ResourceManager.GetString("ResultsLogClampChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clamp data reloaded.
        /// </summary>
        public static string ResultsLogClampReloaded {
            get {
                return ResourceManager.GetString("ResultsLogClampReloaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cleared in-valid marking in row(s): {0}.
        /// </summary>
        public static string ResultsLogClearMarkInvalid {
            get {
                return ResourceManager.GetString("ResultsLogClearMarkInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reloaded test data for file: {0}.
        /// </summary>
        public static string ResultsLogDataReloaded {
            get {
                return ResourceManager.GetString("ResultsLogDataReloaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted analysis: {0}.
        /// </summary>
        public static string ResultsLogDeleteAnalysis {
            get {
                return ResourceManager.GetString("ResultsLogDeleteAnalysis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted one row of data for row #{0}.
        /// </summary>
        public static string ResultsLogDeleteOneRow {
            get {
                return ResourceManager.GetString("ResultsLogDeleteOneRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted {0} rows with data for rows #{1}-#{2}.
        /// </summary>
        public static string ResultsLogDeleteRows {
            get {
                return ResourceManager.GetString("ResultsLogDeleteRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Step.
        /// </summary>
        public static string ResultsLogDeleteStep {
            get {
                return ResourceManager.GetString("ResultsLogDeleteStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted header item from control chart graph: {0}.
        /// </summary>
        public static string ResultsLogDeleteStepFromGraph {
            get {
                return ResourceManager.GetString("ResultsLogDeleteStepFromGraph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabled notification of TCS files available for export on this instrument..
        /// </summary>
        public static string ResultsLogDisabledNotification {
            get {
                return ResourceManager.GetString("ResultsLogDisabledNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled notification of TCS files available for export on this instrument..
        /// </summary>
        public static string ResultsLogEnabledNotification {
            get {
                return ResourceManager.GetString("ResultsLogEnabledNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File created by apply transform, File names: {0}.
        /// </summary>
        public static string ResultsLogFileCreatedTransformMultipleFiles {
            get {
                return ResourceManager.GetString("ResultsLogFileCreatedTransformMultipleFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File created by apply transform used to be a {0} file, but now it&apos;s ascii..
        /// </summary>
        public static string ResultsLogFileCreatedTransformNoFiles {
            get {
                return ResourceManager.GetString("ResultsLogFileCreatedTransformNoFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File created by apply transform, File name: {0}.
        /// </summary>
        public static string ResultsLogFileCreatedTransformSingleFile {
            get {
                return ResourceManager.GetString("ResultsLogFileCreatedTransformSingleFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved as: {0}.
        /// </summary>
        public static string ResultsLogFileSaveAs {
            get {
                return ResourceManager.GetString("ResultsLogFileSaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved results as Word: {0}.
        /// </summary>
        public static string ResultsLogExportToWord {
            get {
                return ResourceManager.GetString("ResultsLogExportToWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved results as PDF: {0}.
        /// </summary>
        public static string ResultsLogExportToPdf {
            get {
                return ResourceManager.GetString("ResultsLogExportToPdf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved results as Text: {0}.
        /// </summary>
        public static string ResultsLogExportToText {
            get {
                return ResourceManager.GetString("ResultsLogExportToText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved results as CSV: {0}.
        /// </summary>
        public static string ResultsLogExportToCsv {
            get {
                return ResourceManager.GetString("ResultsLogExportToCsv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved results as Excel: {0}.
        /// </summary>
        public static string ResultsLogExportToExcel {
            get {
                return ResourceManager.GetString("ResultsLogExportToExcel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved results as XML: {0}.
        /// </summary>
        public static string ResultsLogExportToXml {
            get {
                return ResourceManager.GetString("ResultsLogExportToXml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved results as JSON: {0}.
        /// </summary>
        public static string ResultsLogExportToJson {
            get {
                return ResourceManager.GetString("ResultsLogExportToJson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved results as LIMS: {0}.
        /// </summary>
        public static string ResultsLogExportToLims {
            get {
                return ResourceManager.GetString("ResultsLogExportToLims", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved results as Full Text: {0}.
        /// </summary>
        public static string ResultsLogExportToFullText {
            get {
                return ResourceManager.GetString("ResultsLogExportToFullText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exported results using advanced signature {0}, {1}, {2}.
        /// </summary>
        public static string ResultsLogExportParameters {
            get {
                return ResourceManager.GetString("ResultsLogExportParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry changed.
        /// </summary>
        public static string ResultsLogGeometryChanged {
            get {
                return ResourceManager.GetString("ResultsLogGeometryChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry reloaded.
        /// </summary>
        public static string ResultsLogGeometryReloaded {
            get {
                return ResourceManager.GetString("ResultsLogGeometryReloaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hid cell in row #{0} column {1}.
        /// </summary>
        public static string ResultsLogHideCell {
            get {
                return ResourceManager.GetString("ResultsLogHideCell", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hid cell in rows #{0}-#{1} column {2}.
        /// </summary>
        public static string ResultsLogHideCellMultipleRows {
            get {
                return ResourceManager.GetString("ResultsLogHideCellMultipleRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hid column {0}.
        /// </summary>
        public static string ResultsLogHideColumn {
            get {
                return ResourceManager.GetString("ResultsLogHideColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hid rows with data for rows #{0}-#{1}.
        /// </summary>
        public static string ResultsLogHideRows {
            get {
                return ResourceManager.GetString("ResultsLogHideRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hid rows with data for rows #{0}-#{1} using the current limits in {3}.
        /// </summary>
        public static string ResultsLogHideRowsAllVariables {
            get {
                return ResourceManager.GetString("ResultsLogHideRowsAllVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hid rows with data for rows #{0}-#{1} using the current limits in {2}, exclude range.
        /// </summary>
        public static string ResultsLogHideRowsExcludeRange {
            get {
                return ResourceManager.GetString("ResultsLogHideRowsExcludeRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hid rows with data for rows #{0}-#{1} using the current limits in {2}, in range.
        /// </summary>
        public static string ResultsLogHideRowsInRange {
            get {
                return ResourceManager.GetString("ResultsLogHideRowsInRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hid rows with data for rows #{0}-#{1} using current selection in {2}.
        /// </summary>
        public static string ResultsLogHideRowsSelected {
            get {
                return ResourceManager.GetString("ResultsLogHideRowsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hid rows with data for rows #{0}-#{1} using current unselection in {2}..
        /// </summary>
        public static string ResultsLogHideRowsUnselected {
            get {
                return ResourceManager.GetString("ResultsLogHideRowsUnselected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graph legend, LegendContents, changed from {0} to {1}.
        /// </summary>
        public static string ResultsLogLegendContentsChanged {
            get {
                return ResourceManager.GetString("ResultsLogLegendContentsChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LegendItem {0}, set Color, from {1} to {2}.
        /// </summary>
        public static string ResultsLogLegendItemChangedColor {
            get {
                return ResourceManager.GetString("ResultsLogLegendItemChangedColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LegendItem {0}, set Text, from {1} to {2}.
        /// </summary>
        public static string ResultsLogLegendItemChangedText {
            get {
                return ResourceManager.GetString("ResultsLogLegendItemChangedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analysis ID {0}.
        /// </summary>
        public static string ResultsLogListAnalysisIdTitle {
            get {
                return ResourceManager.GetString("ResultsLogListAnalysisIdTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Code: {0:X8}.
        /// </summary>
        public static string ResultsLogListCodeTitle {
            get {
                return ResourceManager.GetString("ResultsLogListCodeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description: &lt;Text&gt;{0}&lt;/Text&gt;.
        /// </summary>
        public static string ResultsLogListDescriptionTitle {
            get {
                return ResourceManager.GetString("ResultsLogListDescriptionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Steps: &lt;Text&gt;{0}&lt;/Text&gt;.
        /// </summary>
        public static string ResultsLogListStepNameTitle {
            get {
                return ResourceManager.GetString("ResultsLogListStepNameTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Stamp: {0} UTC.
        /// </summary>
        public static string ResultsLogListTimeTitle {
            get {
                return ResourceManager.GetString("ResultsLogListTimeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UserName: &lt;Text&gt;{0}&lt;/Text&gt;.
        /// </summary>
        public static string ResultsLogListUserTitle {
            get {
                return ResourceManager.GetString("ResultsLogListUserTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BOOTH.
        /// </summary>
        public static string ResultsLogManipulateBoth {
            get {
                return ResourceManager.GetString("ResultsLogManipulateBoth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y only.
        /// </summary>
        public static string ResultsLogManipulateYOnly {
            get {
                return ResourceManager.GetString("ResultsLogManipulateYOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Marked row(s): {0} as in-valid.
        /// </summary>
        public static string ResultsLogMarkInvalid {
            get {
                return ResourceManager.GetString("ResultsLogMarkInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste Data.
        /// </summary>
        public static string ResultsLogPasteData {
            get {
                return ResourceManager.GetString("ResultsLogPasteData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Performed analysis.
        /// </summary>
        public static string ResultsLogPerformAnalysis {
            get {
                return ResourceManager.GetString("ResultsLogPerformAnalysis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Point Stamps.
        /// </summary>
        public static string ResultsLogPointStampAdded {
            get {
                return ResourceManager.GetString("ResultsLogPointStampAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Point Stamps.
        /// </summary>
        public static string ResultsLogPointStampDeleted {
            get {
                return ResourceManager.GetString("ResultsLogPointStampDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify Point Stamps.
        /// </summary>
        public static string ResultsLogPointStampModified {
            get {
                return ResourceManager.GetString("ResultsLogPointStampModified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reduce data.
        /// </summary>
        public static string ResultsLogReduceData {
            get {
                return ResourceManager.GetString("ResultsLogReduceData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unreduce data.
        /// </summary>
        public static string ResultsLogReduceDataUndo {
            get {
                return ResourceManager.GetString("ResultsLogReduceDataUndo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove data.
        /// </summary>
        public static string ResultsLogRemoveData {
            get {
                return ResourceManager.GetString("ResultsLogRemoveData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unremove data.
        /// </summary>
        public static string ResultsLogRemoveDataUndo {
            get {
                return ResourceManager.GetString("ResultsLogRemoveDataUndo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retain data.
        /// </summary>
        public static string ResultsLogRetainData {
            get {
                return ResourceManager.GetString("ResultsLogRetainData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unretain data.
        /// </summary>
        public static string ResultsLogRetainDataUndo {
            get {
                return ResourceManager.GetString("ResultsLogRetainDataUndo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to using range #{0} - #{1} of the data.
        /// </summary>
        public static string ResultsLogRowRange {
            get {
                return ResourceManager.GetString("ResultsLogRowRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to using range #{0} of the data.
        /// </summary>
        public static string ResultsLogRowRangeSingle {
            get {
                return ResourceManager.GetString("ResultsLogRowRangeSingle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample data changed.
        /// </summary>
        public static string ResultsLogSampleChanged {
            get {
                return ResourceManager.GetString("ResultsLogSampleChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample data reloaded.
        /// </summary>
        public static string ResultsLogSampleReloaded {
            get {
                return ResourceManager.GetString("ResultsLogSampleReloaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select record as requested by the chart, #{0}[{1}] {2}.
        /// </summary>
        public static string ResultsLogSelectRecordPrompt {
            get {
                return ResourceManager.GetString("ResultsLogSelectRecordPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to one row.
        /// </summary>
        public static string ResultsLogSingleRow {
            get {
                return ResourceManager.GetString("ResultsLogSingleRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results Log for.
        /// </summary>
        public static string ResultsLogTitle {
            get {
                return ResourceManager.GetString("ResultsLogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cross-reference list of all changes performed on {0}.
        /// </summary>
        public static string ResultsLogToolTip {
            get {
                return ResourceManager.GetString("ResultsLogToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time-Temperature superposition analysis finished successfully..
        /// </summary>
        public static string ResultsLogTTSEnded {
            get {
                return ResourceManager.GetString("ResultsLogTTSEnded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reformatted Master Curve.
        /// </summary>
        public static string ResultsLogTTSMasterCurveFormatting {
            get {
                return ResourceManager.GetString("ResultsLogTTSMasterCurveFormatting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reformatted Master Curve2.
        /// </summary>
        public static string ResultsLogTTSMasterCurveFormatting2 {
            get {
                return ResourceManager.GetString("ResultsLogTTSMasterCurveFormatting2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Master Curve Calculated.
        /// </summary>
        public static string ResultsLogTTSMasterCurveGenerated {
            get {
                return ResourceManager.GetString("ResultsLogTTSMasterCurveGenerated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shift Zone {0} Created. Shift Factors: {1}.
        /// </summary>
        public static string ResultsLogTTSShiftZoneCreated {
            get {
                return ResourceManager.GetString("ResultsLogTTSShiftZoneCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time-Temperature superposition analysis has started..
        /// </summary>
        public static string ResultsLogTTSStarted {
            get {
                return ResourceManager.GetString("ResultsLogTTSStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unhid all rows.
        /// </summary>
        public static string ResultsLogUnhideAll {
            get {
                return ResourceManager.GetString("ResultsLogUnhideAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unhid cell in row #{0} column {1}.
        /// </summary>
        public static string ResultsLogUnhideCell {
            get {
                return ResourceManager.GetString("ResultsLogUnhideCell", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unhid cell in rows #{0}-#{1} column {2}.
        /// </summary>
        public static string ResultsLogUnhideCellMultipleRows {
            get {
                return ResourceManager.GetString("ResultsLogUnhideCellMultipleRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unhid column {0}.
        /// </summary>
        public static string ResultsLogUnhideColumn {
            get {
                return ResourceManager.GetString("ResultsLogUnhideColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unhid rows with data for rows #{0}-#{1} using the current limits in {3}.
        /// </summary>
        public static string ResultsLogUnhideRowsAllVariables {
            get {
                return ResourceManager.GetString("ResultsLogUnhideRowsAllVariables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Added Scalar User Variable.
        /// </summary>
        public static string ResultsLogUserScalarAdd {
            get {
                return ResourceManager.GetString("ResultsLogUserScalarAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted Scalar User Variable.
        /// </summary>
        public static string ResultsLogUserScalarDelete {
            get {
                return ResourceManager.GetString("ResultsLogUserScalarDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted All Scalar User Variables.
        /// </summary>
        public static string ResultsLogUserScalarDeleteAll {
            get {
                return ResourceManager.GetString("ResultsLogUserScalarDeleteAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edited Scalar User Variable.
        /// </summary>
        public static string ResultsLogUserScalarEdit {
            get {
                return ResourceManager.GetString("ResultsLogUserScalarEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loaded Scalar User Variable.
        /// </summary>
        public static string ResultsLogUserScalarLoad {
            get {
                return ResourceManager.GetString("ResultsLogUserScalarLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value cell changed row #{0} column &apos;{1}&apos;, from:  {2} to: {3}.
        /// </summary>
        public static string ResultsLogValueChanged {
            get {
                return ResourceManager.GetString("ResultsLogValueChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to rows #{0} - #{1}.
        /// </summary>
        public static string ResultsLogVariableRange {
            get {
                return ResourceManager.GetString("ResultsLogVariableRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ResultsManagerCollapseAll16 {
            get {
                object obj = ResourceManager.GetObject("ResultsManagerCollapseAll16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ResultsManagerExpandAll16 {
            get {
                object obj = ResourceManager.GetObject("ResultsManagerExpandAll16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results Manager.
        /// </summary>
        public static string ResultsManagerSettings_DisplayName {
            get {
                return ResourceManager.GetString("ResultsManagerSettings_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string ResultsScalarListView_Add__Name {
            get {
                return ResourceManager.GetString("ResultsScalarListView_Add__Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string ResultsScalarListView_Add__Units {
            get {
                return ResourceManager.GetString("ResultsScalarListView_Add__Units", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File not tracked: Could not track data from '{0}' because ID number for '{1}' is a duplicate of ID number for '{2}';.  File not tracked but was still processed and saved..
        /// </summary>
        public static string RheoGuideFailedToTrackFileDueToDuplicateId {
            get {
                return ResourceManager.GetString("RheoGuideFailedToTrackFileDueToDuplicateId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RheoISFlowSweepTransformationButtonImage {
            get {
                object obj = ResourceManager.GetObject("RheoISFlowSweepTransformationButtonImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operate the {0} Main Menu.
        /// </summary>
        public static string RibbonFileToolTipDescription {
            get {
                return ResourceManager.GetString("RibbonFileToolTipDescription", resourceCulture);
            }
        }

        public static string GraphLegendMaxDisplayedLegendItems_ToolTipDescription {
            get {
                return ResourceManager.GetString("GraphLegendMaxDisplayedLegendItems_ToolTipDescription", resourceCulture);
            }
        }

        public static string GraphLegendMaxDisplayedLegendItems_ToolTipFeature {
            get {
                return ResourceManager.GetString("GraphLegendMaxDisplayedLegendItems_ToolTipFeature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operate the {0} Main Menu.\n\n - Use the New menu to create a new .json based experiment that can be saved to file system. The main experiment file is .rheo.json. \n\n- Use the Save As menu to save news in both .json and .tri. Use the Save menu to save changes in .json. \n\n- Use Reports to save results to csv, xml, json, txt, xls, etc., or print results..
        /// </summary>
        public static string RibbonFileToolTipFeature {
            get {
                return ResourceManager.GetString("RibbonFileToolTipFeature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RightCarriageReturn_16x {
            get {
                object obj = ResourceManager.GetObject("RightCarriageReturn_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        public static System.Drawing.Icon rights {
            get {
                object obj = ResourceManager.GetObject("rights", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RotateAxis {
            get {
                object obj = ResourceManager.GetObject("RotateAxis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate.
        /// </summary>
        public static string RotateUndoText {
            get {
                return ResourceManager.GetString("RotateUndoText", resourceCulture);
            }
        }
    }
}
