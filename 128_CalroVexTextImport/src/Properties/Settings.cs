/*
 * Holds the text import's per-user settings in one shared instance reached through Default. They
 * are a flag for keeping column settings, three ordered dictionaries stored in binary form, and a
 * flag for treating consecutive delimiters as one. Each property reads and writes the base indexer
 * under a key equal to its own name, and changes last beyond the session only when Save is called
 * on the instance.
 */
namespace CalroVex.TextImport.Properties {
    
    
    /// <summary>
    ///   The text import's user settings: whether the column mapping is kept, and the kept
    ///   variables, units and widths by column index.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Built once, when the class is first used, and wrapped by Synchronized, so reads and
        /// writes through Default are serialized by a lock.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// With nothing stored for the user, the value comes from the default attribute, so it
        /// reads true.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SaveColumnSettings {
            get {
                return ((bool)(this["SaveColumnSettings"]));
            }
            set {
                this["SaveColumnSettings"] = value;
            }
        }
        
        /// <summary>
        /// No default value is declared, so this reads null until something is assigned; keys and
        /// values must be serializable for the binary form to be saved.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Binary)]
        public global::System.Collections.Specialized.OrderedDictionary ColumnVariables {
            get {
                return ((global::System.Collections.Specialized.OrderedDictionary)(this["ColumnVariables"]));
            }
            set {
                this["ColumnVariables"] = value;
            }
        }
        
        /// <summary>
        /// Same storage rules as ColumnVariables: null until assigned, and entries are serialized
        /// in binary form.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Binary)]
        public global::System.Collections.Specialized.OrderedDictionary ColumnUnits {
            get {
                return ((global::System.Collections.Specialized.OrderedDictionary)(this["ColumnUnits"]));
            }
            set {
                this["ColumnUnits"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Binary)]
        public global::System.Collections.Specialized.OrderedDictionary ColumnWidth {
            get {
                return ((global::System.Collections.Specialized.OrderedDictionary)(this["ColumnWidth"]));
            }
            set {
                this["ColumnWidth"] = value;
            }
        }
        
        /// <summary>
        /// Reads false until a value is stored for the user.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool boolTreatConsecDelimitersAsOne {
            get {
                return ((bool)(this["boolTreatConsecDelimitersAsOne"]));
            }
            set {
                this["boolTreatConsecDelimitersAsOne"] = value;
            }
        }
    }
}
