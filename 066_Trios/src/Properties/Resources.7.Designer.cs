namespace Trios.Properties {
    public partial class Resources {
        

        public static global::System.Drawing.Icon LineStyleManuals {
            get {
                object obj = ResourceManager.GetObject("LineStyleManuals", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        public static string LiveWaveForm_TimeStamp {
            get {
                return ResourceManager.GetString("LiveWaveForm_TimeStamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap LJF {
            get {
                object obj = ResourceManager.GetObject("LJF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap load {
            get {
                object obj = ResourceManager.GetObject("load", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string LoadAnalysisTemplateTitle {
            get {
                return ResourceManager.GetString("LoadAnalysisTemplateTitle", resourceCulture);
            }
        }
        
        public static string LoadBqrMethodFileFailed {
            get {
                return ResourceManager.GetString("LoadBqrMethodFileFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap loadCalibration {
            get {
                object obj = ResourceManager.GetObject("loadCalibration", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap loadcalibration16 {
            get {
                object obj = ResourceManager.GetObject("loadcalibration16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string LoadDocTemplateTitle {
            get {
                return ResourceManager.GetString("LoadDocTemplateTitle", resourceCulture);
            }
        }
        
        public static string LoadingGap {
            get {
                return ResourceManager.GetString("LoadingGap", resourceCulture);
            }
        }
        
        public static string LoadReportTemplateTitle {
            get {
                return ResourceManager.GetString("LoadReportTemplateTitle", resourceCulture);
            }
        }
        
        public static string LoadSampleScreen {
            get {
                return ResourceManager.GetString("LoadSampleScreen", resourceCulture);
            }
        }
        
        public static string LockedAccount {
            get {
                return ResourceManager.GetString("LockedAccount", resourceCulture);
            }
        }
        
        public static string LowMemoryClosingFile {
            get {
                return ResourceManager.GetString("LowMemoryClosingFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap magic_wand2 {
            get {
                object obj = ResourceManager.GetObject("magic_wand2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap magic_wand21 {
            get {
                object obj = ResourceManager.GetObject("magic_wand21", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergedatasource {
            get {
                object obj = ResourceManager.GetObject("mailmergedatasource", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergedatasource1 {
            get {
                object obj = ResourceManager.GetObject("mailmergedatasource1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergedeletefield {
            get {
                object obj = ResourceManager.GetObject("mailmergedeletefield", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergefieldnavigation {
            get {
                object obj = ResourceManager.GetObject("mailmergefieldnavigation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergefieldproperties {
            get {
                object obj = ResourceManager.GetObject("mailmergefieldproperties", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergefinish {
            get {
                object obj = ResourceManager.GetObject("mailmergefinish", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergehighlightblocks {
            get {
                object obj = ResourceManager.GetObject("mailmergehighlightblocks", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergehighlightfields {
            get {
                object obj = ResourceManager.GetObject("mailmergehighlightfields", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergeinsertblock {
            get {
                object obj = ResourceManager.GetObject("mailmergeinsertblock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergeinsertfield {
            get {
                object obj = ResourceManager.GetObject("mailmergeinsertfield", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergeintocurrentdoc {
            get {
                object obj = ResourceManager.GetObject("mailmergeintocurrentdoc", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergepreview {
            get {
                object obj = ResourceManager.GetObject("mailmergepreview", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergeshowfieldcodes {
            get {
                object obj = ResourceManager.GetObject("mailmergeshowfieldcodes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap mailmergeshowfieldtext {
            get {
                object obj = ResourceManager.GetObject("mailmergeshowfieldtext", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ManageLibrary {
            get {
                object obj = ResourceManager.GetObject("ManageLibrary", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap manualoscillation16 {
            get {
                object obj = ResourceManager.GetObject("manualoscillation16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap manualoscillationinput16 {
            get {
                object obj = ResourceManager.GetObject("manualoscillationinput16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Manualscale {
            get {
                object obj = ResourceManager.GetObject("Manualscale", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ManualScaling {
            get {
                object obj = ResourceManager.GetObject("ManualScaling", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ManualScaling16 {
            get {
                object obj = ResourceManager.GetObject("ManualScaling16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string MarkedInvalidToolTip {
            get {
                return ResourceManager.GetString("MarkedInvalidToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap marker {
            get {
                object obj = ResourceManager.GetObject("marker", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MasterCurve {
            get {
                object obj = ResourceManager.GetObject("MasterCurve", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MasterCurve1 {
            get {
                object obj = ResourceManager.GetObject("MasterCurve1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MatchAnalysisVariables24 {
            get {
                object obj = ResourceManager.GetObject("MatchAnalysisVariables24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MatchAnalysisVariables32 {
            get {
                object obj = ResourceManager.GetObject("MatchAnalysisVariables32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string MatchWindows {
            get {
                return ResourceManager.GetString("MatchWindows", resourceCulture);
            }
        }
        
        public static string Material {
            get {
                return ResourceManager.GetString("Material", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MCL {
            get {
                object obj = ResourceManager.GetObject("MCL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap media_pause {
            get {
                object obj = ResourceManager.GetObject("media_pause", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap media_play {
            get {
                object obj = ResourceManager.GetObject("media_play", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap media_play_green {
            get {
                object obj = ResourceManager.GetObject("media_play_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap media_stop {
            get {
                object obj = ResourceManager.GetObject("media_stop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap media_stop_red {
            get {
                object obj = ResourceManager.GetObject("media_stop_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string MemoryWatchDialog_MemoryWatchDialog___CPU_Used {
            get {
                return ResourceManager.GetString("MemoryWatchDialog_MemoryWatchDialog___CPU_Used", resourceCulture);
            }
        }
        
        public static string MemoryWatchDialog_MemoryWatchDialog___Physical {
            get {
                return ResourceManager.GetString("MemoryWatchDialog_MemoryWatchDialog___Physical", resourceCulture);
            }
        }
        
        public static string MemoryWatchDialog_MemoryWatchDialog___Virtual {
            get {
                return ResourceManager.GetString("MemoryWatchDialog_MemoryWatchDialog___Virtual", resourceCulture);
            }
        }
        
        public static string MemoryWatchDialog_MemoryWatchDialog_Allocated_Memory {
            get {
                return ResourceManager.GetString("MemoryWatchDialog_MemoryWatchDialog_Allocated_Memory", resourceCulture);
            }
        }
        
        public static string MemoryWatchDialog_MemoryWatchDialog_Available_Memory {
            get {
                return ResourceManager.GetString("MemoryWatchDialog_MemoryWatchDialog_Available_Memory", resourceCulture);
            }
        }
        
        public static string MemoryWatchDialog_MemoryWatchDialog_Delta {
            get {
                return ResourceManager.GetString("MemoryWatchDialog_MemoryWatchDialog_Delta", resourceCulture);
            }
        }
        
        public static string MemoryWatchDialog_MemoryWatchDialog_Physical {
            get {
                return ResourceManager.GetString("MemoryWatchDialog_MemoryWatchDialog_Physical", resourceCulture);
            }
        }
        
        public static string MemoryWatchDialog_MemoryWatchDialog_Time {
            get {
                return ResourceManager.GetString("MemoryWatchDialog_MemoryWatchDialog_Time", resourceCulture);
            }
        }
        
        public static string MemoryWatchStatusbarLabel_MemoryWatchStatusbarLabel_Memory_Watch {
            get {
                return ResourceManager.GetString("MemoryWatchStatusbarLabel_MemoryWatchStatusbarLabel_Memory_Watch", resourceCulture);
            }
        }
        
        public static string MemoryWatchStatusbarLabel_OnUpdateLabelText__0___________Bytes_Allocated {
            get {
                return ResourceManager.GetString("MemoryWatchStatusbarLabel_OnUpdateLabelText__0___________Bytes_Allocated", resourceCulture);
            }
        }
        
        public static string MemoryWatchStatusbarLabel_OnUpdateLabelText_Avail__0___________MB {
            get {
                return ResourceManager.GetString("MemoryWatchStatusbarLabel_OnUpdateLabelText_Avail__0___________MB", resourceCulture);
            }
        }
        
        public static string MemoryWatchStatusbarLabel_OnUpdateLabelText_Page__0_______ {
            get {
                return ResourceManager.GetString("MemoryWatchStatusbarLabel_OnUpdateLabelText_Page__0_______", resourceCulture);
            }
        }
        
        public static string MemoryWatchStatusbarLabel_OnUpdateLabelText_Physical__0__________ {
            get {
                return ResourceManager.GetString("MemoryWatchStatusbarLabel_OnUpdateLabelText_Physical__0__________", resourceCulture);
            }
        }
        
        public static string MemoryWatchStatusbarLabel_OnUpdateLabelText_Virtual__0__________ {
            get {
                return ResourceManager.GetString("MemoryWatchStatusbarLabel_OnUpdateLabelText_Virtual__0__________", resourceCulture);
            }
        }
        
        public static string MergedStepsName {
            get {
                return ResourceManager.GetString("MergedStepsName", resourceCulture);
            }
        }
        
        public static string Metadata_date {
            get {
                return ResourceManager.GetString("Metadata_date", resourceCulture);
            }
        }
        
        public static string Metadata_holder {
            get {
                return ResourceManager.GetString("Metadata_holder", resourceCulture);
            }
        }
        
        public static string Metadata_instrumentname {
            get {
                return ResourceManager.GetString("Metadata_instrumentname", resourceCulture);
            }
        }
        
        public static string Metadacalrovexerialnumber {
            get {
                return ResourceManager.GetString("Metadacalrovexerialnumber", resourceCulture);
            }
        }
        
        public static string Metadata_instrumenttype {
            get {
                return ResourceManager.GetString("Metadata_instrumenttype", resourceCulture);
            }
        }
        
        public static string Metadata_operator {
            get {
                return ResourceManager.GetString("Metadata_operator", resourceCulture);
            }
        }
        
        public static string Metadata_procedurename {
            get {
                return ResourceManager.GetString("Metadata_procedurename", resourceCulture);
            }
        }
        
        public static string Metadata_project {
            get {
                return ResourceManager.GetString("Metadata_project", resourceCulture);
            }
        }
        
        public static string Metadata_samplename {
            get {
                return ResourceManager.GetString("Metadata_samplename", resourceCulture);
            }
        }
        
        public static string Method_Name {
            get {
                return ResourceManager.GetString("Method_Name", resourceCulture);
            }
        }
        
        public static string MethodNotPublishedToTouchScreen {
            get {
                return ResourceManager.GetString("MethodNotPublishedToTouchScreen", resourceCulture);
            }
        }
        
        public static string MethodPublishedToTouchScreen {
            get {
                return ResourceManager.GetString("MethodPublishedToTouchScreen", resourceCulture);
            }
        }
        
        public static string MissingInstrumentPortNumber {
            get {
                return ResourceManager.GetString("MissingInstrumentPortNumber", resourceCulture);
            }
        }
        
        public static string MissingInstrumentPortNumberTitle {
            get {
                return ResourceManager.GetString("MissingInstrumentPortNumberTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MNLSymbols {
            get {
                object obj = ResourceManager.GetObject("MNLSymbols", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ModifiedTooltip {
            get {
                return ResourceManager.GetString("ModifiedTooltip", resourceCulture);
            }
        }
        
        public static string ModifyDataFileExperimentParameters {
            get {
                return ResourceManager.GetString("ModifyDataFileExperimentParameters", resourceCulture);
            }
        }
        
        public static string ModifyRunningMethod {
            get {
                return ResourceManager.GetString("ModifyRunningMethod", resourceCulture);
            }
        }
        
        public static string ModifySaveProcedures {
            get {
                return ResourceManager.GetString("ModifySaveProcedures", resourceCulture);
            }
        }
        
        public static string MotorPanelTitle {
            get {
                return ResourceManager.GetString("MotorPanelTitle", resourceCulture);
            }
        }
        
        public static string MRUFileNotFound {
            get {
                return ResourceManager.GetString("MRUFileNotFound", resourceCulture);
            }
        }
        
        public static string MultipleListener {
            get {
                return ResourceManager.GetString("MultipleListener", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NameChangedTitle {
            get {
                return ResourceManager.GetString("NameChangedTitle", resourceCulture);
            }
        }
        
        public static string NativeFileDialogFilter {
            get {
                return ResourceManager.GetString("NativeFileDialogFilter", resourceCulture);
            }
        }
        
        public static string NativeFileExtension {
            get {
                return ResourceManager.GetString("NativeFileExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap nav_down {
            get {
                object obj = ResourceManager.GetObject("nav_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap nav_down_blue {
            get {
                object obj = ResourceManager.GetObject("nav_down_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap nav_down_blue1 {
            get {
                object obj = ResourceManager.GetObject("nav_down_blue1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap nav_down_yellow {
            get {
                object obj = ResourceManager.GetObject("nav_down_yellow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap nav_plain_blue {
            get {
                object obj = ResourceManager.GetObject("nav_plain_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap nav_right_green {
            get {
                object obj = ResourceManager.GetObject("nav_right_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap nav_up {
            get {
                object obj = ResourceManager.GetObject("nav_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap navigate_down {
            get {
                object obj = ResourceManager.GetObject("navigate_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap navigate_down1 {
            get {
                object obj = ResourceManager.GetObject("navigate_down1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap navigate_down2 {
            get {
                object obj = ResourceManager.GetObject("navigate_down2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap navigate_end {
            get {
                object obj = ResourceManager.GetObject("navigate_end", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap navigate_minus {
            get {
                object obj = ResourceManager.GetObject("navigate_minus", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap navigate_minus1 {
            get {
                object obj = ResourceManager.GetObject("navigate_minus1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap navigate_minus11 {
            get {
                object obj = ResourceManager.GetObject("navigate_minus11", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap navigate_start {
            get {
                object obj = ResourceManager.GetObject("navigate_start", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap navigate_up {
            get {
                object obj = ResourceManager.GetObject("navigate_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap navigate_up2 {
            get {
                object obj = ResourceManager.GetObject("navigate_up2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap new16 {
            get {
                object obj = ResourceManager.GetObject("new16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string NewAnalysisDatabaseFilename {
            get {
                return ResourceManager.GetString("NewAnalysisDatabaseFilename", resourceCulture);
            }
        }
        
        public static string NewExperimentTitle {
            get {
                return ResourceManager.GetString("NewExperimentTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap newgraph {
            get {
                object obj = ResourceManager.GetObject("newgraph", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string NewGroup {
            get {
                return ResourceManager.GetString("NewGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap NewOverlayDoc32x32 {
            get {
                object obj = ResourceManager.GetObject("NewOverlayDoc32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string NewOverlayFilename {
            get {
                return ResourceManager.GetString("NewOverlayFilename", resourceCulture);
            }
        }
        
        public static string NewReportFilename {
            get {
                return ResourceManager.GetString("NewReportFilename", resourceCulture);
            }
        }
        
        public static string NewUserColumnName {
            get {
                return ResourceManager.GetString("NewUserColumnName", resourceCulture);
            }
        }
        
        public static string NewUserColumnShortName {
            get {
                return ResourceManager.GetString("NewUserColumnShortName", resourceCulture);
            }
        }
        
        public static string NewUserVariableName {
            get {
                return ResourceManager.GetString("NewUserVariableName", resourceCulture);
            }
        }
        
        public static string NewUserVariableShortName {
            get {
                return ResourceManager.GetString("NewUserVariableShortName", resourceCulture);
            }
        }
        
        public static string NoAdminUsersIsNonWindowsGroup {
            get {
                return ResourceManager.GetString("NoAdminUsersIsNonWindowsGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap NoDerivative {
            get {
                object obj = ResourceManager.GetObject("NoDerivative", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string NoPrinter {
            get {
                return ResourceManager.GetString("NoPrinter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap note {
            get {
                object obj = ResourceManager.GetObject("note", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap note_add {
            get {
                object obj = ResourceManager.GetObject("note_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap note_add1 {
            get {
                object obj = ResourceManager.GetObject("note_add1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap note_add16 {
            get {
                object obj = ResourceManager.GetObject("note_add16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap note_add2 {
            get {
                object obj = ResourceManager.GetObject("note_add2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap note_delete {
            get {
                object obj = ResourceManager.GetObject("note_delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap note_delete1 {
            get {
                object obj = ResourceManager.GetObject("note_delete1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap note_edit {
            get {
                object obj = ResourceManager.GetObject("note_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap note_edit1 {
            get {
                object obj = ResourceManager.GetObject("note_edit1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap note16 {
            get {
                object obj = ResourceManager.GetObject("note16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap notebook_edit16 {
            get {
                object obj = ResourceManager.GetObject("notebook_edit16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Zoekt een gelokaliseerde resource van het type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap NoTest {
            get {
                object obj = ResourceManager.GetObject("NoTest", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string NotificationErrorDiscriptionText {
            get {
                return ResourceManager.GetString("NotificationErrorDiscriptionText", resourceCulture);
            }
        }
        
        public static string NotificationErrorFullDiscriptionText {
            get {
                return ResourceManager.GetString("NotificationErrorFullDiscriptionText", resourceCulture);
            }
        }
        
        public static string NotificationErrorTitle {
            get {
                return ResourceManager.GetString("NotificationErrorTitle", resourceCulture);
            }
        }
        
        public static string NotificationRemoveUnSupportedStep {
            get {
                return ResourceManager.GetString("NotificationRemoveUnSupportedStep", resourceCulture);
            }
        }
        
        public static string NotifyAnalysisSaveTemplate {
            get {
                return ResourceManager.GetString("NotifyAnalysisSaveTemplate", resourceCulture);
            }
        }
        
        public static string NotifyAnalysisSaveTemplateFailed {
            get {
                return ResourceManager.GetString("NotifyAnalysisSaveTemplateFailed", resourceCulture);
            }
        }
        
        public static string NotifyAnalysisSaveTemplateFailedNoFileName {
            get {
                return ResourceManager.GetString("NotifyAnalysisSaveTemplateFailedNoFileName", resourceCulture);
            }
        }
        
        public static string NotifyApplicationClosed {
            get {
                return ResourceManager.GetString("NotifyApplicationClosed", resourceCulture);
            }
        }
        
        public static string NotifyAutomationApplicationClosed {
            get {
                return ResourceManager.GetString("NotifyAutomationApplicationClosed", resourceCulture);
            }
        }
        
        public static string NotifyAutomationErrorFileFailed {
            get {
                return ResourceManager.GetString("NotifyAutomationErrorFileFailed", resourceCulture);
            }
        }
        
        public static string NotifyAutomationRunScript {
            get {
                return ResourceManager.GetString("NotifyAutomationRunScript", resourceCulture);
            }
        }
        
        public static string NotifyBadCharactersInFileName {
            get {
                return ResourceManager.GetString("NotifyBadCharactersInFileName", resourceCulture);
            }
        }
        
        public static string NotifyBuild {
            get {
                return ResourceManager.GetString("NotifyBuild", resourceCulture);
            }
        }
        
        public static string NotifyBuild1 {
            get {
                return ResourceManager.GetString("NotifyBuild1", resourceCulture);
            }
        }
        
        public static string NotifyCopyFailed {
            get {
                return ResourceManager.GetString("NotifyCopyFailed", resourceCulture);
            }
        }
        
        public static string NotifyExperimentCreated {
            get {
                return ResourceManager.GetString("NotifyExperimentCreated", resourceCulture);
            }
        }
        
        public static string NotifyExportToExcelFailed {
            get {
                return ResourceManager.GetString("NotifyExportToExcelFailed", resourceCulture);
            }
        }
        
        public static string NotifyExportToExcelSucceeded {
            get {
                return ResourceManager.GetString("NotifyExportToExcelSucceeded", resourceCulture);
            }
        }
        
        public static string NotifyExportToTextFileFailed {
            get {
                return ResourceManager.GetString("NotifyExportToTextFileFailed", resourceCulture);
            }
        }
        
        public static string NotifyExportToTextFileSucceeded {
            get {
                return ResourceManager.GetString("NotifyExportToTextFileSucceeded", resourceCulture);
            }
        }
        
        public static string NotifyExportToXmlFileFailed {
            get {
                return ResourceManager.GetString("NotifyExportToXmlFileFailed", resourceCulture);
            }
        }
        
        public static string NotifyExportToXmlFileSucceeded {
            get {
                return ResourceManager.GetString("NotifyExportToXmlFileSucceeded", resourceCulture);
            }
        }
        
        public static string NotifyFailedCloseDocument {
            get {
                return ResourceManager.GetString("NotifyFailedCloseDocument", resourceCulture);
            }
        }
        
        public static string NotifyFailedCompleteFileLoad {
            get {
                return ResourceManager.GetString("NotifyFailedCompleteFileLoad", resourceCulture);
            }
        }
        
        public static string NotifyFailedCreateToolWindow {
            get {
                return ResourceManager.GetString("NotifyFailedCreateToolWindow", resourceCulture);
            }
        }
        
        public static string NotifyFailedDocSavedOther {
            get {
                return ResourceManager.GetString("NotifyFailedDocSavedOther", resourceCulture);
            }
        }
        
        public static string NotifyFailedFileFormatString {
            get {
                return ResourceManager.GetString("NotifyFailedFileFormatString", resourceCulture);
            }
        }
        
        public static string NotifyFailedFileFormatStringWithMessage {
            get {
                return ResourceManager.GetString("NotifyFailedFileFormatStringWithMessage", resourceCulture);
            }
        }
        
        public static string NotifyFailedFileOpen {
            get {
                return ResourceManager.GetString("NotifyFailedFileOpen", resourceCulture);
            }
        }
        
        public static string NotifyFailedFileSave {
            get {
                return ResourceManager.GetString("NotifyFailedFileSave", resourceCulture);
            }
        }
        
        public static string NotifyFailedHideToolWindow {
            get {
                return ResourceManager.GetString("NotifyFailedHideToolWindow", resourceCulture);
            }
        }
        
        public static string NotifyFailedLoadDocumentTemplate {
            get {
                return ResourceManager.GetString("NotifyFailedLoadDocumentTemplate", resourceCulture);
            }
        }
        
        public static string NotifyFailedLoadGraph {
            get {
                return ResourceManager.GetString("NotifyFailedLoadGraph", resourceCulture);
            }
        }
        
        public static string NotifyFailedLoadGraphViewSettings {
            get {
                return ResourceManager.GetString("NotifyFailedLoadGraphViewSettings", resourceCulture);
            }
        }
        
        public static string NotifyFailedLoadSteps {
            get {
                return ResourceManager.GetString("NotifyFailedLoadSteps", resourceCulture);
            }
        }
        
        public static string NotifyFailedLoadWindowLayout {
            get {
                return ResourceManager.GetString("NotifyFailedLoadWindowLayout", resourceCulture);
            }
        }
        
        public static string NotifyFailedShowHideToolWindows {
            get {
                return ResourceManager.GetString("NotifyFailedShowHideToolWindows", resourceCulture);
            }
        }
        
        public static string NotifyFailedToActivateDocTab {
            get {
                return ResourceManager.GetString("NotifyFailedToActivateDocTab", resourceCulture);
            }
        }
        
        public static string NotifyFailedToActivateDocTabIndex {
            get {
                return ResourceManager.GetString("NotifyFailedToActivateDocTabIndex", resourceCulture);
            }
        }
        
        public static string NotifyFailedToAddToAnalysis {
            get {
                return ResourceManager.GetString("NotifyFailedToAddToAnalysis", resourceCulture);
            }
        }
        
        public static string NotifyFailedUpgradeUserSettings {
            get {
                return ResourceManager.GetString("NotifyFailedUpgradeUserSettings", resourceCulture);
            }
        }
        
        public static string NotifyFileCheckSumNotWriten {
            get {
                return ResourceManager.GetString("NotifyFileCheckSumNotWriten", resourceCulture);
            }
        }
    }
}
