/*
 * Typed access to the component's saved settings: the user-scoped window position, start
 * positions, size and transparency flag, plus an application-scoped web service address that can
 * only be read. Each property reads or writes the base class's indexer under a key equal to its
 * own name and casts the stored object to its type. When nothing is stored, the value comes from
 * the text in its DefaultSettingValue attribute, converted to that type.
 */
namespace CalroVex.ThermalDMCComponents.Properties
{


    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        /// <summary>
        /// A single instance wrapped by Synchronized, so all callers share it and its indexer calls
        /// are serialized across threads.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        /// <summary>
        /// Returns the shared synchronized instance created above.
        /// </summary>
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The default "0, 0" converts to the point at the origin; because the setting is
        /// user-scoped, a written value is kept per user once Save is called.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point FormPosition
        {
            get
            {
                return ((global::System.Drawing.Point)(this["FormPosition"]));
            }
            set
            {
                this["FormPosition"] = value;
            }
        }

        /// <summary>
        /// FormStartLocation and FormStartPosition below are two separate keys with the same type
        /// and default; writing one does not change the other.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CenterScreen")]
        public global::System.Windows.Forms.FormStartPosition FormStartLocation
        {
            get
            {
                return ((global::System.Windows.Forms.FormStartPosition)(this["FormStartLocation"]));
            }
            set
            {
                this["FormStartLocation"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CenterScreen")]
        public global::System.Windows.Forms.FormStartPosition FormStartPosition
        {
            get
            {
                return ((global::System.Windows.Forms.FormStartPosition)(this["FormStartPosition"]));
            }
            set
            {
                this["FormStartPosition"] = value;
            }
        }

        /// <summary>
        /// The default window size is 914 wide by 552 high.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("914, 552")]
        public global::System.Drawing.Size Size
        {
            get
            {
                return ((global::System.Drawing.Size)(this["Size"]));
            }
            set
            {
                this["Size"] = value;
            }
        }

        /// <summary>
        /// Application-scoped, so it has no setter and is read from the application configuration;
        /// SpecialSetting marks the value as a web service address.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/TAAppServices/AppServiceMain.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string VellaLor_AppServices_AppServiceMain
        {
            get
            {
                return ((string)(this["VellaLor_AppServices_AppServiceMain"]));
            }
        }

        /// <summary>
        /// The default text "True" converts to the boolean true.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool enableTransparency
        {
            get
            {
                return ((bool)(this["enableTransparency"]));
            }
            set
            {
                this["enableTransparency"] = value;
            }
        }
    }
}
