namespace CalroVex.Utils.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Printing.Margins Print_Margins {
            get {
                return ((global::System.Drawing.Printing.Margins)(this["Print_Margins"]));
            }
            set {
                this["Print_Margins"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Print_Landscape {
            get {
                return ((bool)(this["Print_Landscape"]));
            }
            set {
                this["Print_Landscape"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Printing.PaperSource Print_PaperSource {
            get {
                return ((global::System.Drawing.Printing.PaperSource)(this["Print_PaperSource"]));
            }
            set {
                this["Print_PaperSource"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Printing.PaperSize Print_PaperSize {
            get {
                return ((global::System.Drawing.Printing.PaperSize)(this["Print_PaperSize"]));
            }
            set {
                this["Print_PaperSize"] = value;
            }
        }
    }
}
