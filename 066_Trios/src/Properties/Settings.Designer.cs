namespace Trios.Properties {
    
    
    /// <summary>
    /// The user's saved choices of the main program: last template folders and files, page setups
    /// of the spreadsheet, graph and report views, and the data table export options.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.3.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool NeedsUpdate {
            get {
                return ((bool)(this["NeedsUpdate"]));
            }
            set {
                this["NeedsUpdate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeRequired {
            get {
                return ((bool)(this["UpgradeRequired"]));
            }
            set {
                this["UpgradeRequired"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastReportTemplateDirectory {
            get {
                return ((string)(this["LastReportTemplateDirectory"]));
            }
            set {
                this["LastReportTemplateDirectory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastReportDocumentTemplateFile {
            get {
                return ((string)(this["LastReportDocumentTemplateFile"]));
            }
            set {
                this["LastReportDocumentTemplateFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastAnalysisTemplateDirectory {
            get {
                return ((string)(this["LastAnalysisTemplateDirectory"]));
            }
            set {
                this["LastAnalysisTemplateDirectory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastAnalysisTemplateFile {
            get {
                return ((string)(this["LastAnalysisTemplateFile"]));
            }
            set {
                this["LastAnalysisTemplateFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ApplyAnalysisTemplateBatching {
            get {
                return ((bool)(this["ApplyAnalysisTemplateBatching"]));
            }
            set {
                this["ApplyAnalysisTemplateBatching"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ApplyReportTemplateBatching {
            get {
                return ((bool)(this["ApplyReportTemplateBatching"]));
            }
            set {
                this["ApplyReportTemplateBatching"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ApplyControlChartBatching {
            get {
                return ((bool)(this["ApplyControlChartBatching"]));
            }
            set {
                this["ApplyControlChartBatching"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastControlChartTemplateFile {
            get {
                return ((string)(this["LastControlChartTemplateFile"]));
            }
            set {
                this["LastControlChartTemplateFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Drawing.Printing.PaperSize SpreadsheetPageSetup_PaperSize {
            get {
                return ((global::System.Drawing.Printing.PaperSize)(this["SpreadsheetPageSetup_PaperSize"]));
            }
            set {
                this["SpreadsheetPageSetup_PaperSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Drawing.Printing.PaperSource SpreadsheetPageSetup_PaperSource {
            get {
                return ((global::System.Drawing.Printing.PaperSource)(this["SpreadsheetPageSetup_PaperSource"]));
            }
            set {
                this["SpreadsheetPageSetup_PaperSource"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SpreadsheetPageSetup_Landscape {
            get {
                return ((bool)(this["SpreadsheetPageSetup_Landscape"]));
            }
            set {
                this["SpreadsheetPageSetup_Landscape"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Drawing.Printing.Margins SpreadsheetPageSetup_Margins {
            get {
                return ((global::System.Drawing.Printing.Margins)(this["SpreadsheetPageSetup_Margins"]));
            }
            set {
                this["SpreadsheetPageSetup_Margins"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Drawing.Printing.PaperSize GraphPageSetup_PaperSize {
            get {
                return ((global::System.Drawing.Printing.PaperSize)(this["GraphPageSetup_PaperSize"]));
            }
            set {
                this["GraphPageSetup_PaperSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Drawing.Printing.PaperSource GraphPageSetup_PaperSource {
            get {
                return ((global::System.Drawing.Printing.PaperSource)(this["GraphPageSetup_PaperSource"]));
            }
            set {
                this["GraphPageSetup_PaperSource"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool GraphPageSetup_Landscape {
            get {
                return ((bool)(this["GraphPageSetup_Landscape"]));
            }
            set {
                this["GraphPageSetup_Landscape"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Drawing.Printing.Margins GraphPageSetup_Margins {
            get {
                return ((global::System.Drawing.Printing.Margins)(this["GraphPageSetup_Margins"]));
            }
            set {
                this["GraphPageSetup_Margins"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ReportPageWidth {
            get {
                return ((double)(this["ReportPageWidth"]));
            }
            set {
                this["ReportPageWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ReportPageHeight {
            get {
                return ((double)(this["ReportPageHeight"]));
            }
            set {
                this["ReportPageHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ReportMarginTop {
            get {
                return ((double)(this["ReportMarginTop"]));
            }
            set {
                this["ReportMarginTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ReportMarginLeft {
            get {
                return ((double)(this["ReportMarginLeft"]));
            }
            set {
                this["ReportMarginLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ReportMarginBottom {
            get {
                return ((double)(this["ReportMarginBottom"]));
            }
            set {
                this["ReportMarginBottom"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ReportMarginRight {
            get {
                return ((double)(this["ReportMarginRight"]));
            }
            set {
                this["ReportMarginRight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double DataTable_StartPoint {
            get {
                return ((double)(this["DataTable_StartPoint"]));
            }
            set {
                this["DataTable_StartPoint"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double DataTable_EndPoint {
            get {
                return ((double)(this["DataTable_EndPoint"]));
            }
            set {
                this["DataTable_EndPoint"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double DataTable_IncrementBy {
            get {
                return ((double)(this["DataTable_IncrementBy"]));
            }
            set {
                this["DataTable_IncrementBy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int DataTable_PointsPerDecade {
            get {
                return ((int)(this["DataTable_PointsPerDecade"]));
            }
            set {
                this["DataTable_PointsPerDecade"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DataTable_ValidDataOnly {
            get {
                return ((bool)(this["DataTable_ValidDataOnly"]));
            }
            set {
                this["DataTable_ValidDataOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DataTable_TimeAndTemp {
            get {
                return ((bool)(this["DataTable_TimeAndTemp"]));
            }
            set {
                this["DataTable_TimeAndTemp"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DataTable_AllData {
            get {
                return ((bool)(this["DataTable_AllData"]));
            }
            set {
                this["DataTable_AllData"] = value;
            }
        }
    }
}
