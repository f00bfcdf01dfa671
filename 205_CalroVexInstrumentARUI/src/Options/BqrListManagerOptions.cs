/*
 * Options panel that keeps two string lists, operators and projects, in JSON files whose paths
 * come from the application preferences. The constructor reads both files and hands each list to
 * its grid editor, together with an add callback and an edit callback. Both callbacks go through
 * one modal text prompt. When the options dialog saves, the panel writes both lists back:
 * operators first, then projects only if the operators write succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentARUI.Options;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;
using IOptionsPanel = CalroVex.Common.PublicInterfaces.Utils.IOptionsPanel;
using Resources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;

namespace CalroVex.InstrumentARUI.Options
{
    internal partial class BqrListManagerOptions : System.Windows.Forms.Panel, IOptionsPanel
    {

        /// <summary>
        /// Both file paths are resolved through these preferences, once when the panel is built and
        /// again on save, so the lists are written to wherever the preferences point at save time.
        /// </summary>
        private readonly IPreferences _prefs = MainApp.App.Prefs;
        private readonly IFileProvider _fileProvider = new FileProvider();

        #region Constructor

        public BqrListManagerOptions()
        {
            InitializeComponent();

            // Populate the operators list
            string originalFilePath = BqrSettings.GetOperatorsFullFilePath(_prefs);
            // A failed read raises warning 10307 without a dialog but does not stop construction.
            // The list handed to the editor below falls back to an empty one when the read
            // produced null, so the panel still opens and saving will then create or overwrite the
            // file.
            if (!JsonFileHelper.TryReadFromFile(_fileProvider, originalFilePath, new JsonConverter[0], out List<string> operators, out Exception readException))
            {
                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Warning,
                    10307,
                    string.Format(Resources.NotifyFailedFileOpen, originalFilePath),
                    readException,
                    false);
            }
            // The first callback creates a new entry from an empty prompt. The second edits an
            // existing entry, seeding the prompt with its current text. Each returns false when
            // the prompt is not confirmed with OK.
            operatorsEditor.SetDataConfig(
                operators ?? new List<string>(),
                (out string result) =>
                {
                    return TryGetValue(
                        Resources.RheoGuideOptionsDialogListManagerAddOperator,
                        Resources.RheoGuideOptionsDialogListManagerOperatorName,
                        "", out result);
                },
                (string initialValue, out string result) =>
                {
                    return TryGetValue(
                        Resources.RheoGuideOptionsDialogListManagerEditOperator,
                        Resources.RheoGuideOptionsDialogListManagerOperatorName,
                        initialValue, out result);
                });

            // Populate the projects list
            originalFilePath = BqrSettings.GetProjectsFullFilePath(_prefs);
            // This reuses readException and applies the same warning and empty-list fallback as
            // the operators file.
            if (!JsonFileHelper.TryReadFromFile(_fileProvider, originalFilePath, new JsonConverter[0], out List<string> projects, out readException))
            {
                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Warning,
                    10307,
                    string.Format(Resources.NotifyFailedFileOpen, originalFilePath),
                    readException,
                    false);
            }
            projectsEditor.SetDataConfig(
                projects ?? new List<string>(),
                (out string result1) =>
                {
                    return TryGetValue(
                        Resources.RheoGuideOptionsDialogListManagerAddProject,
                        Resources.RheoGuideOptionsDialogListManagerProjectName,
                        "", out result1);
                },
                (string initialValue, out string result1) =>
                {
                    return TryGetValue(
                        Resources.RheoGuideOptionsDialogListManagerEditProject,
                        Resources.RheoGuideOptionsDialogListManagerProjectName,
                        initialValue, out result1);
                });
        }

        #endregion Constructor

        #region IOptionsPanel Members

        public string PanelName => nameof(BqrListManagerOptions);

        /// <summary>
        /// The operators list is written first. If that write fails, the projects write is skipped
        /// and originalFilePath still holds the operators path, so warning 10302 names the file
        /// that actually failed. The method returns false on either failure.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            // save the list of operators
            string originalFilePath = BqrSettings.GetOperatorsFullFilePath(_prefs);
            bool success = JsonFileHelper.TryWriteToFile(_fileProvider, operatorsEditor.GetData().ToList(), originalFilePath, new JsonConverter[0], out Exception writeException);
            if (success)
            {
                // save the list of projects
                originalFilePath = BqrSettings.GetProjectsFullFilePath(_prefs);
                success = JsonFileHelper.TryWriteToFile(_fileProvider, projectsEditor.GetData().ToList(), originalFilePath, new JsonConverter[0], out writeException);
            }
            if (!success)
            {
                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.Warning,
                    10302,
                    string.Format(Resources.NotifyFailedFileSave, originalFilePath),
                    writeException,
                    false);
            }
            return success;
        }

        /// <summary>
        /// This always returns true, so entries are never checked before SaveDataChanges runs.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Shows a StringValueInputForm modally through a dialog wrapper that is disposed
        /// afterwards. If the wrapper does not show the form, the text and result come from the
        /// registered default result provider instead of the user.
        /// </summary>
        private bool TryGetValue(string title, string message, string initialValue, out string result)
        {
            using (DialogWrapper<StringValueInputForm> dialog = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm(
            new StringValueInputForm(title, message, initialValue)))
            {
                var (dialogResult, text) = dialog.ShowDialog(getShowDialogResult: (res, form) => form.GetValue(), 
                                                             getNoShowDialogResult: () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CalroVex_InstrumentARUI_Options_BqrListManagerOptions_PromptInput());
                // Only an OK result passes the text back. Any other result sets result to an empty
                // string and returns false, so the editor callbacks can tell a cancel from a
                // confirmed entry.
                if (dialogResult == DialogResult.OK)
                {
                    result = text;
                    return true;
                }
                result = "";
                return false;
            }
        }

        #endregion IOptionsPanel Members

    }
}
