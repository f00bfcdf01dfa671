using System.Configuration;
using System.Diagnostics;
using System.Drawing.Printing;

namespace CalroVex.MercuryCommonViews.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        public Margins Mercury_PageSetup_Margins
        {
            get { return (Margins)this["Mercury_PageSetup_Margins"]; }
            set { this["Mercury_PageSetup_Margins"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool Mercury_PageSetup_Landsacpe
        {
            get { return (bool)this["Mercury_PageSetup_Landsacpe"]; }
            set { this["Mercury_PageSetup_Landsacpe"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        public PaperSource Mercury_PageSetup_PaperSource
        {
            get { return (PaperSource)this["Mercury_PageSetup_PaperSource"]; }
            set { this["Mercury_PageSetup_PaperSource"] = value; }
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        public PaperSize Mercury_PageSetup_PaperSize
        {
            get { return (PaperSize)this["Mercury_PageSetup_PaperSize"]; }
            set { this["Mercury_PageSetup_PaperSize"] = value; }
        }
    }
}
