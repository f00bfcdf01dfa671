/*
 * Lets the user choose a shared folder and shows the Methods, Geometry, Data and Templates paths
 * that sit under it. The constructor loads the stored folder into the text box and fills the path
 * labels. Typing in the box or browsing refreshes those labels. When the panel is saved and the
 * folder differs from the one loaded at construction, SaveDataChanges creates the subfolders and
 * writes any missing JSON config files. On a newly created Methods folder it also copies the
 * default methods and templates, then stores the setting and sends refresh commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.UIComponents;
using CalroVex.Utils;
using Trios.Bqr;
using Trios.Properties;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

namespace Trios.OptionsDialog
{
    public partial class BqrSharedFolderPanel : Panel, IOptionsPanel
    {
        /// <summary>
        /// Public, static and writable; PanelName returns whatever it holds at the time of the
        /// call.
        /// </summary>
        [Localizable(false)]
        public static string panelName = "BqrSharedFolder";

        /// <summary>
        /// Read once in the constructor. SaveDataChanges compares the resolved new path to it as an
        /// exact string to decide whether anything needs doing.
        /// </summary>
        private readonly string _currentFolderLocation;
        /// <summary>
        /// Passed to JsonFileHelper for every config file that TryEnsureConfigFileCreated writes.
        /// </summary>
        private readonly IFileProvider _fileProvider = new FileProvider();

        #region Windows Control Controls

        private Button folderLocationButton;
        private Label folderLocationLabel;
        private Label methodLocationLabel;
        private Label geometryLocationLabel;
        private OptionsBorderBox methodLocationHeader;
        private OptionsBorderBox geometryLocationHeader;
        private Label dataFileLocationLabel;
        private TableLayoutPanel tableLayoutPanel1;
        private Label geometryLocationValueLabel;
        private Label methodLocationValueLabel;
        private Label dataFilesLocationValueLabel;
        private OptionsBorderBox folderLocationHeader;
        private CWindowsFileEditPath folderLocationValueTextBox;
        private ErrorProvider errorProvider1;
        private OptionsBorderBox templateLocationHeader;
        private OptionsBorderBox dataFileLocationHeader;
        private Label templateLocationLabel;
        private Label templateLocationValueLabel;

        #endregion

        public BqrSharedFolderPanel()
        {
            InitializeComponent();
            // An absent setting yields "", which leaves the text box empty and blanks all four
            // path labels.
            var prefs = EuphylliaAppWrap.Instance.Prefs;
            _currentFolderLocation = (string)prefs.GetUserSetting(
                "DcrSettingsKey",
                "DcrSharedFolderLocationSubKey",
                "");
            folderLocationValueTextBox.Text = _currentFolderLocation;
            SetSubfolderPaths(_currentFolderLocation);
        }

        public string PanelName => panelName;

        /// <summary>
        /// Always passes; path checks happen only in SaveDataChanges, which reports failure by
        /// returning false.
        /// </summary>
        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Returns true when the folder is unchanged or fully set up and stored. It returns false
        /// when the instrument is running, the path is invalid or a file operation fails, and in
        /// those cases the stored setting is left as it was.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            string newFolderLocation;
            EuphylliaAppWrap instance = EuphylliaAppWrap.Instance;
            CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instrument = instance.Instrument;
            IPreferences prefs;
            try
            {
                // Uses the raw text box text, not the filtered text used for the label preview.
                // Empty or malformed text throws here and lands in the catch blocks below.
                newFolderLocation = Path.GetFullPath(folderLocationValueTextBox.Text);
                errorProvider1.Clear();
                // An ordinal match, so "C:\Share" against a stored "c:\share" counts as a change
                // and runs the full setup.
                if (newFolderLocation == _currentFolderLocation)
                {
                    return true;
                }

                // Refuses the change while the instrument runs, without setting an error or
                // sending a notification.
                if (instrument.IsRunning || string.IsNullOrEmpty(newFolderLocation))
                {
                    return false;
                }

                // The subfolder paths come from the resolved folder location, the same one used
                // for the config files and the stored setting.
                var methodPath = Path.Combine(newFolderLocation, "Methods");

                // True only if this call created Methods; it controls both the rollback on config
                // failure and the one-time copy of defaults.
                var firstMove = false;
                if (!Directory.Exists(methodPath))
                {
                    Directory.CreateDirectory(methodPath);
                    firstMove = true;
                }

                // Geometry, Data and Templates are created if missing but are never removed by the
                // rollback below.
                var geoPath = Path.Combine(newFolderLocation, "Geometry");
                if (!Directory.Exists(geoPath))
                {
                    Directory.CreateDirectory(geoPath);
                }

                var dataPath = Path.Combine(newFolderLocation, "Data");
                if (!Directory.Exists(dataPath))
                {
                    Directory.CreateDirectory(dataPath);
                }

                var templatePath = Path.Combine(newFolderLocation, "Templates");
                if (!Directory.Exists(templatePath))
                {
                    Directory.CreateDirectory(templatePath);
                }

                #region Do a one-time write of certain configuration files if they don't already exist
                // Short-circuits at the first failure, so failureReason belongs to that file.
                // Files written before the failure stay on disk, and existing files are never
                // overwritten.
                if (!TryEnsureConfigFileCreated(Path.Combine(newFolderLocation, "GeometryCalibrationScheduler.json"), BqrSettings.DefaultGeometryScheduler, out var failureReason)
                 || !TryEnsureConfigFileCreated(Path.Combine(newFolderLocation, "Options.json"), BqrSettings.DefaultWarningConfiguration, out failureReason)
                 || !TryEnsureConfigFileCreated(Path.Combine(newFolderLocation, "Operators.json"), new List<string>(), out failureReason)
                 || !TryEnsureConfigFileCreated(Path.Combine(newFolderLocation, "Projects.json"), new List<string>(), out failureReason))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)10302,
                                                 string.Format(Resources.FileSaveIOException,
                                                               Resources.OptionsDialogRheoGuideFolderPanelTitle,
                                                               failureReason.Message),
                                                 failureReason);
                    if (firstMove)
                    {
                        // Removes only the Methods folder created above, which is still empty at
                        // this point.
                        Directory.Delete(methodPath);
                    }
                    return false;
                }
                #endregion

                // This runs only after all four config files exist. A config failure returns
                // before any defaults are copied and removes a Methods folder this call created,
                // so the next save still copies them.
                if (firstMove)
                {
                    //Copy Default Methods AND Templates.
                    var assemblyBqrFolderPath = BqrSettings.LocalDirectoryPath;
                    // The defaults come from the Methods and Templates folders under
                    // BqrSettings.LocalDirectoryPath.
                    var assemblyBqrMethodPath = Path.Combine(assemblyBqrFolderPath, "Methods");
                    var assemblyBqrTemplatePath = Path.Combine(assemblyBqrFolderPath, "Templates");

                    // Copies into the new shared folder's Methods and Templates subfolders.
                    BqrMethodDocument.CopyMethodsFromSource(
                        assemblyBqrMethodPath, assemblyBqrTemplatePath,
                        methodPath, templatePath);
                }
            }
            catch (ArgumentException)
            {
                // Invalid path syntax is shown beside the text box with no detail text and no
                // notification.
                errorProvider1.SetError(folderLocationValueTextBox,
                                        string.Format(Resources.ErrorInvalidFilePath, ""));
                return false;
            }
            catch (NotSupportedException)
            {
                errorProvider1.SetError(folderLocationValueTextBox,
                                        string.Format(Resources.ErrorInvalidFilePath, ""));
                return false;
            }
            catch (PathTooLongException)
            {
                errorProvider1.SetError(folderLocationValueTextBox,
                                        string.Format(Resources.ErrorInvalidFilePath, ""));
                return false;
            }
            catch (Exception exception)
            {
                // Any other failure, such as an I/O or access error from creating folders or
                // copying, is shown beside the text box with its message and also sent as a
                // notification.
                errorProvider1
                    .SetError(folderLocationValueTextBox,
                              string.Format(Resources.ErrorInvalidFilePath,
                                            exception.Message));
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)10319,
                    //NOTE: this error message can be used for a lot of different file operations (read, write, append)... so keeping it general.
                                             string.Format(Resources.CreateDirectoryIOException,
                                                           Resources.OptionsDialogRheoGuideFolderPanelTitle,
                                                           exception.Message),
                                             exception);
                return false;
            }

            // Reached only after every step above succeeded; the geometry command is built after
            // the new folder has been stored in prefs.
            prefs = instance.Prefs;
            prefs.SetUserSetting("DcrSettingsKey",
                                 "DcrSharedFolderLocationSubKey", newFolderLocation);
            instance.HandleCmd(new MenuItemWrapper("BqrMethodRefreshDirectory"));
            instance.HandleCmd(new MenuItemWrapper("ChangeGeometryDirectory")
            {
                Parameter = BqrSettings.GetGeometryDirectory(prefs, instrument)
            });
            return true;
        }

        /// <summary>
        /// An existing file counts as success with a null reason and is left untouched. Otherwise
        /// defaultValue is serialized as JSON using the immutable-dictionary converter, and the
        /// success flag and reason come from JsonFileHelper.
        /// </summary>
        private bool TryEnsureConfigFileCreated(string fileName, object defaultValue, out Exception failureReason)
        {
            if (File.Exists(fileName))
            {
                failureReason = null;
                return true;
            }

            return JsonFileHelper.TryWriteToFile<object>(_fileProvider, defaultValue, fileName, new JsonConverter[] { new ImmutableDictionaryJsonConverter() }, out failureReason);
        }

        #region Event Handlers

        /// <summary>
        /// Shows the folder browser; the lambda hands ShowDialogTAFolderBrowser a result taken from
        /// the registered default-result provider for the dialog's InitialDirectory.
        /// </summary>
        private void FolderLocationButton_Click(object sender, EventArgs e)
        {
            TAFolderBrowser folderBrowserDialog = new TAFolderBrowser();
            Func<ValueTuple<DialogResult, string>> defaultDirectoryProvider = () =>
                ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_OptionsDialog_InitialSettingsPanel_GetDefaultDirectory(folderBrowserDialog.InitialDirectory);
            DialogResult dialogResult = folderBrowserDialog.ShowDialogTAFolderBrowser(defaultDirectoryProvider);

            // On any other result the text box and labels keep their current values.
            if (dialogResult == DialogResult.OK)
            {
                var newFolderLocation = folderBrowserDialog.SelectedDirectory;
                folderLocationValueTextBox.Text = newFolderLocation;
                SetSubfolderPaths(newFolderLocation);
            }
        }

        /// <summary>
        /// Preview only: these four subfolder names must match the ones SaveDataChanges creates.
        /// For example "D:\Share" shows "D:\Share\Methods", "D:\Share\Geometry", "D:\Share\Data"
        /// and "D:\Share\Templates". An empty path, or any exception while resolving it, blanks all
        /// four labels.
        /// </summary>
        private void SetSubfolderPaths(string sharedFolderPath)
        {
            if (!string.IsNullOrEmpty(sharedFolderPath))
            {
                try
                {
                    var newFolderLocation = Path.GetFullPath(sharedFolderPath);
                    methodLocationValueLabel.Text = Path.Combine(newFolderLocation, "Methods");
                    geometryLocationValueLabel.Text = Path.Combine(newFolderLocation, "Geometry");
                    dataFilesLocationValueLabel.Text = Path.Combine(newFolderLocation, "Data");
                    templateLocationValueLabel.Text = Path.Combine(newFolderLocation, "Templates");
                }
                catch
                {
                    methodLocationValueLabel.Text
                        = geometryLocationValueLabel.Text
                            = dataFilesLocationValueLabel.Text
                                = templateLocationValueLabel.Text
                                = string.Empty;
                }
            }
            else
            {
                methodLocationValueLabel.Text
                    = geometryLocationValueLabel.Text
                        = dataFilesLocationValueLabel.Text
                            = templateLocationValueLabel.Text
                            = string.Empty;
            }
        }

        /// <summary>
        /// Clears any earlier error as soon as the user edits the path.
        /// </summary>
        private void FolderLocationValueTextBox_TextChanged(object sender, EventArgs e)
        {
            errorProvider1.Clear();
            // Strips , [ ] ' / ; * ? | for the preview only, and the text box keeps what was
            // typed. For example "D:\Sh;are" previews "D:\Share\Methods", but a save still
            // resolves "D:\Sh;are".
            var filteredFilePath = folderLocationValueTextBox.Text.Replace(",", "")
                                                   .Replace("[", "")
                                                   .Replace("]", "")
                                                   .Replace("'", "")
                                                   .Replace("/", "")
                                                   .Replace(";", "")
                                                   .Replace("*", "")
                                                   .Replace("?", "")
                                                   .Replace("|", "");
            SetSubfolderPaths(filteredFilePath);
        }

        #endregion
    }
}
