/*
 * Holds one shared settings instance with a single per-user string collection,
 * LabelVisibilityDefaults, stored through the base class indexer.
 */
namespace CalroVex.CommonComponents.Analysis.Properties {

    /// <summary>
    /// The analysis user settings: the saved label visibility defaults, one entry a model type.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {

        /// <summary>
        /// Synchronized wraps the instance so every caller of Default shares one object that can be
        /// used from several threads.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection LabelVisibilityDefaults {
            get {
                // The indexer key must equal the property name, since the base class registers
                // each setting under its property's name.
                return ((global::System.Collections.Specialized.StringCollection)(this["LabelVisibilityDefaults"]));
            }
            set {
                this["LabelVisibilityDefaults"] = value;
            }
        }
    }
}
