namespace CalroVex.Rheology.AR.InstrumentARUI.Properties {
    
    
    /// <summary>
    ///   User settings of the AR instrument UI (the microscope image display settings), kept by
    ///   the application settings provider between sessions.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        ///   Index of the false colour palette of the microscope images (0 = gray).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ImageFalseColor {
            get {
                return ((int)(this["ImageFalseColor"]));
            }
            set {
                this["ImageFalseColor"] = value;
            }
        }
        
        /// <summary>
        ///   Colour of the lines drawn over the microscope images.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Red")]
        public global::System.Drawing.Color ImageLineColor {
            get {
                return ((global::System.Drawing.Color)(this["ImageLineColor"]));
            }
            set {
                this["ImageLineColor"] = value;
            }
        }
        
        /// <summary>
        ///   Index of the line width of the lines drawn over the microscope images (width - 1).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ImageLineWidth {
            get {
                return ((int)(this["ImageLineWidth"]));
            }
            set {
                this["ImageLineWidth"] = value;
            }
        }
    }
}
