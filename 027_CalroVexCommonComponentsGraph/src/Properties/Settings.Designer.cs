namespace CalroVex.CommonComponents.Graph.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.6.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default
        {
            get
            {
                return defaultInstance;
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
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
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
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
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
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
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
