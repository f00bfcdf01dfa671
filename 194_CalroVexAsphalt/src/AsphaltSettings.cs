/*
 * Exposes the asphalt program's user settings as static properties backed by the "Settings"
 * section of App.Prefs, each built from a key constant and a default constant. Nothing is cached:
 * each get calls GetUserSetting afresh and casts the result to the property's type, and each set
 * writes straight through with SetUserSetting.
 */
using System.Windows.Forms;
using static CalroVex.Utils.MainApp;

namespace CalroVex.Asphalt
{
    #region AsphaltSettings
    /// <summary>
    /// AsphaltSettings is a class used to contain the current settings for the
    /// asphalt program
    /// </summary>
    internal class AsphaltSettings
    {
        #region Private constants
        private const string Section = "Settings";
        private const string DefaultPathKey = "DefaultPath";
        /// <summary>
        /// The %AppData% token is kept literally in this string; nothing in this class expands it
        /// into a real folder.
        /// </summary>
        private const string DefaultPathDefault = "%AppData%\\CalroVex\\TRIOS\\Data";
        private const string FileTemplateKey = "FileTemplate";
        private const string FileTemplateDefault = "<SAMPLENAME>";
        private const string DisableAcrossLabViewKey = "DisableAcrossLabView";
        /// <summary>
        /// A true default means alarms across LabView count as disabled until a user setting says
        /// otherwise.
        /// </summary>
        private const bool DisableAcrossLabViewDefault = true;
        private const string EnableAsphaltScreenSaverKey = "EnableAsphaltScreenSaver";
        private const bool EnableAsphaltScreenSaverDefault = false;
        private const string RunNumberKey = "RunNumber";
        /// <summary>
        /// This is the default handed to GetUserSetting for RunNumber.
        /// </summary>
        private const int RunNumberDefault = 1;
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the DefaultPath
        /// </summary>
        public static string DefaultPath
        {
            // Section and key together pick the stored entry, so renaming either constant points
            // at a different setting.
            get => (string)App.Prefs.GetUserSetting(Section, DefaultPathKey, DefaultPathDefault);
            set => App.Prefs.SetUserSetting(Section, DefaultPathKey, value);
        }

        /// <summary>
        /// Gets or sets the FileTemplate
        /// </summary>
        public static string FileTemplate
        {
            get => (string)App.Prefs.GetUserSetting(Section, FileTemplateKey, FileTemplateDefault);
            set => App.Prefs.SetUserSetting(Section, FileTemplateKey, value);
        }

        /// <summary>
        /// Gets or sets whether to disable alarms across labview
        /// </summary>
        public static bool DisableAcrossLabView
        {
            get => (bool)App.Prefs.GetUserSetting(Section, DisableAcrossLabViewKey, DisableAcrossLabViewDefault);
            set => App.Prefs.SetUserSetting(Section, DisableAcrossLabViewKey, value);
        }

        public static bool EnableAsphaltScreenSaver
        {
            get => (bool)App.Prefs.GetUserSetting(Section, EnableAsphaltScreenSaverKey, EnableAsphaltScreenSaverDefault);
            set => App.Prefs.SetUserSetting(Section, EnableAsphaltScreenSaverKey, value);
        }
        public static int RunNumber
        {
            get => (int)App.Prefs.GetUserSetting(Section, RunNumberKey, RunNumberDefault);
            // An increment such as RunNumber++ is a separate Prefs read and write, so two threads
            // could both store the same number.
            set => App.Prefs.SetUserSetting(Section, RunNumberKey, value);
        }


        #endregion
    }
    #endregion
}
