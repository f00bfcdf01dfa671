/*
 * Options panel that lets the user turn two BQR temperature warnings on or off, keeping them in a
 * JSON file. The constructor reads the file into the two check boxes. SaveDataChanges writes the
 * check states back to the same path. Both calls take the path from BqrSettings using the
 * application preferences and use the same dictionary converter, so what is saved is what the next
 * panel reads.
 */
using System.Windows.Forms;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI.Options
{
    internal partial class BqrWarningOptions :
        Panel,
        IOptionsPanel
    {
        #region Private Fields

        /// <summary>
        /// Taken from the application once, when the panel is created, and used only to find the
        /// options file path for both loading and saving.
        /// </summary>
        private readonly IPreferences _prefs = MainApp.App.Prefs;
        private readonly IFileProvider _fileProvider = new FileProvider();

        #endregion

        #region Constructors

        public BqrWarningOptions()
        {
            InitializeComponent();

            var fullFilePath = BqrSettings.GetOptionsFullFilePath(_prefs);
            var succeeded = JsonFileHelper.TryReadFromFile(
                _fileProvider, fullFilePath, new[] { new ImmutableDictionaryJsonConverter() },
                out IImmutableDictionary<BqrWarningSettings, bool> settings,
                out var exception);

            // A failed read is reported without a dialog and does not stop construction; the check
            // boxes are still set below.
            if (!succeeded)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10307,
                    string.Format(Resources.NotifyFailedFileOpen, fullFilePath), exception);
            }

            if (settings != null)
            {
                // A key missing from the file defaults to shown. For example, a file holding only
                // ShowCleaningTempWarning = false leaves the initial box checked and the cleaning
                // box unchecked.
                initialTempWarningCheckBox.Checked =
                    settings.Get(BqrWarningSettings.ShowInitialTempWarning, defaultValue: true);
                cleaningTempWarningCheckBox.Checked =
                    settings.Get(BqrWarningSettings.ShowCleaningTempWarning, defaultValue: true);
            }
            else
            {
                // With no dictionary at all, both warnings default to shown, the same as the
                // per-key default above.
                initialTempWarningCheckBox.Checked = true;
                cleaningTempWarningCheckBox.Checked = true;
            }
        }

        #endregion

        #region Public Properties

        public string PanelName => "BqrWarningOptions";

        #endregion

        #region Public Methods

        /// <summary>
        /// Always writes both keys from the current check states, whatever allPanelsBeforeSucceeded
        /// holds; the result is only whether that write succeeded, and a failure is also reported
        /// without a dialog.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            var fullFilePath = BqrSettings.GetOptionsFullFilePath(_prefs);
            var saved = JsonFileHelper.TryWriteToFile<IImmutableDictionary<BqrWarningSettings, bool>>(_fileProvider,
                ImmutableDictionary<BqrWarningSettings, bool>.Create(
                    BqrWarningSettings.ShowInitialTempWarning, initialTempWarningCheckBox.Checked,
                    BqrWarningSettings.ShowCleaningTempWarning, cleaningTempWarningCheckBox.Checked),
                fullFilePath, new[] { new ImmutableDictionaryJsonConverter() },
                out var exception);

            if (!saved)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10302,
                    string.Format(Resources.NotifyFailedFileSave, fullFilePath), exception);
            }
            return saved;
        }

        /// <summary>
        /// Any combination of the two check boxes is accepted, so there is nothing to check.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        #endregion
    }
}
