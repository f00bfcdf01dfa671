namespace CalroVex.ThermalGeneral.Properties {

    /// <summary>
    /// User settings of the thermal general forms: window sizes, positions and splitters, the last
    /// instrument interface time stamp, and the formats of the instrument share paths.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LocalInterfaceTimestamp {
            get {
                return ((string)(this["LocalInterfaceTimestamp"]));
            }
            set {
                this["LocalInterfaceTimestamp"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ExpFormLeftSplitterDistance {
            get {
                return ((int)(this["ExpFormLeftSplitterDistance"]));
            }
            set {
                this["ExpFormLeftSplitterDistance"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ExpFormRightSpliterDistance {
            get {
                return ((int)(this["ExpFormRightSpliterDistance"]));
            }
            set {
                this["ExpFormRightSpliterDistance"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int rightSplitterDistance {
            get {
                return ((int)(this["rightSplitterDistance"]));
            }
            set {
                this["rightSplitterDistance"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Size MainFormSize {
            get {
                return ((global::System.Drawing.Size)(this["MainFormSize"]));
            }
            set {
                this["MainFormSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point MainFormLocation {
            get {
                return ((global::System.Drawing.Point)(this["MainFormLocation"]));
            }
            set {
                this["MainFormLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Size SignalFormSize {
            get {
                return ((global::System.Drawing.Size)(this["SignalFormSize"]));
            }
            set {
                this["SignalFormSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point SignalFormLocation {
            get {
                return ((global::System.Drawing.Point)(this["SignalFormLocation"]));
            }
            set {
                this["SignalFormLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Size MethodEditorFormSize {
            get {
                return ((global::System.Drawing.Size)(this["MethodEditorFormSize"]));
            }
            set {
                this["MethodEditorFormSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point MethodEditorFormLocation {
            get {
                return ((global::System.Drawing.Point)(this["MethodEditorFormLocation"]));
            }
            set {
                this["MethodEditorFormLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Size MethodSourceFormSize {
            get {
                return ((global::System.Drawing.Size)(this["MethodSourceFormSize"]));
            }
            set {
                this["MethodSourceFormSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point MethodSourceFormLocation {
            get {
                return ((global::System.Drawing.Point)(this["MethodSourceFormLocation"]));
            }
            set {
                this["MethodSourceFormLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\\\\{0}\\TAShare")]
        public string InstrumentSharePathFormat {
            get {
                return ((string)(this["InstrumentSharePathFormat"]));
            }
            set {
                this["InstrumentSharePathFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\\\\{0}\\TAShare")]
        public string InstrumentSharePathDualFormat {
            get {
                return ((string)(this["InstrumentSharePathDualFormat"]));
            }
            set {
                this["InstrumentSharePathDualFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0}\\Data")]
        public string InstrumentDataFilePathFormat {
            get {
                return ((string)(this["InstrumentDataFilePathFormat"]));
            }
            set {
                this["InstrumentDataFilePathFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InstrumentDesignSequencePathFormat {
            get {
                return ((string)(this["InstrumentDesignSequencePathFormat"]));
            }
            set {
                this["InstrumentDesignSequencePathFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0}\\FavoriteProcedures")]
        public string InstrumentFavoriteProcPathFormat {
            get {
                return ((string)(this["InstrumentFavoriteProcPathFormat"]));
            }
            set {
                this["InstrumentFavoriteProcPathFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0}\\Misc")]
        public string InstrumentMiscPathFormat {
            get {
                return ((string)(this["InstrumentMiscPathFormat"]));
            }
            set {
                this["InstrumentMiscPathFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0}\\Procedures")]
        public string InstrumentProcedureXmlPathFormat {
            get {
                return ((string)(this["InstrumentProcedureXmlPathFormat"]));
            }
            set {
                this["InstrumentProcedureXmlPathFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InstrumentCalTemplatePathFormat {
            get {
                return ((string)(this["InstrumentCalTemplatePathFormat"]));
            }
            set {
                this["InstrumentCalTemplatePathFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InstrumentStdTemplatePathFormat {
            get {
                return ((string)(this["InstrumentStdTemplatePathFormat"]));
            }
            set {
                this["InstrumentStdTemplatePathFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InstrumentModTemplatePathFormat {
            get {
                return ((string)(this["InstrumentModTemplatePathFormat"]));
            }
            set {
                this["InstrumentModTemplatePathFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InstrumentFlashPathFormat {
            get {
                return ((string)(this["InstrumentFlashPathFormat"]));
            }
            set {
                this["InstrumentFlashPathFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InstrumentUpgradsPathFormat {
            get {
                return ((string)(this["InstrumentUpgradsPathFormat"]));
            }
            set {
                this["InstrumentUpgradsPathFormat"] = value;
            }
        }
    }
}
