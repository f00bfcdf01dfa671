/*
 * Builds and starts the main ribbon window. The constructor localizes and pads the ribbon, hides
 * tabs whose option keys or scripting settings are not enabled, wires status bar context menus and
 * registers idle processing, and leaves the ribbon disabled. On load, a splash dialog appears and
 * InitializeNonUi runs instrument startup, either on the UI thread or on a background thread. Its
 * outcome is marshalled to UpdateUi, which either finishes setup and closes the splash or closes
 * the form. User script buttons are edited or deleted from context menu items and persisted to
 * ScriptRibbonSettings.xml, the same file the constructor reads back.
 */
using ActiproSoftware.UIStudio.Dock;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using Divelements.SandRibbon;

using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio;
using CalroVex.TriosUI;
using CalroVex.Utils;
using Trios.DocumentManagers;
using Trios.Properties;

using Button = Divelements.SandRibbon.Button;
using MenuItem = Divelements.SandRibbon.MenuItem;
using ContextMenu = System.Windows.Forms.ContextMenu;

namespace Trios {
    /// <summary>This is the main application form used for TRIOS.</summary>
    public partial class EuphylliaMainForm : Trios.EuphylliaRibbonForm {
        private readonly object _ribbonUpdateKey = new object();
        private bool _firstIdle = true;
        private bool _kineticTabvisited = false;
        /// <summary>
        /// Tool window positions keyed by string.
        /// </summary>
        private readonly Dictionary<string, ToolWindowPosition> _toolwindowLocations = new Dictionary<string, ToolWindowPosition>();
        public System.Windows.Window QCViewDialog = null;
        public bool QCModeRunScript = false;
        public bool QCObserverCreated = false;
        [System.ComponentModel.Localizable(false)]
        private readonly string[] _settings = new string[] { "FormSize", "FormPos", "Debug", "FormState" };
        private System.ComponentModel.IContainer components = null;

        public EuphylliaMainForm() {
            InitializeComponent();
            // Reflection finds every instance field, public or not, declared on this form whose
            // type is exactly TriosGallery, and gives each the same shared command handler.
            // Galleries added later as fields are wired without further code.
            foreach (System.Reflection.FieldInfo gallery in typeof(EuphylliaMainForm).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Where(f => f.FieldType == typeof(TriosGallery))) {
                ((TriosGallery)gallery.GetValue(this)).HandleCommand = s_handleCommand;
            }
            shortcut2 = null;
            shortcut3 = null;
            shortcut4 = null; 
            // This tooltip is set in code rather than by the localization pass that follows.
            menuItem210.ToolTip = new SuperToolTip(Resources.GraphLegendMaxDisplayedLegendItems_ToolTipFeature, Resources.GraphLegendMaxDisplayedLegendItems_ToolTipDescription);
            var toolTipLocalization = new CalroVex.RibbonSupport.ToolTipLocalization();
            // Loads tooltip text for the whole form from a file built from the "MainFormToolTips"
            // name.
            toolTipLocalization.SetToolTips(this, toolTipLocalization.ConstructToolTipFullPathFileName("MainFormToolTips"));
            ribbon1.ApplicationToolTip = new SuperToolTip(Resources.RibbonFileToolTipFeature, Resources.RibbonFileToolTipDescription, null, true);

            // Determines longest possible editing contexts text and spreads out the TRIOS tab name accordingly
            int editingContextLen = TextRenderer.MeasureText(Resources.EditingContextSpreadsheet, ribbon1.Font).Width;
            int triosTabLen = TextRenderer.MeasureText(ribbonTabTable.Text, ribbonTabTable.Font).Width;
            // Each pass adds one space to both ends and measures again, so the caption stays
            // centred. For example, if the context text measures 120 and the tab 80, padding
            // repeats until the tab width is 120 or more. If the tab is already wider, nothing
            // changes.
            while (editingContextLen > triosTabLen) {
                ribbonTabTable.Text = " " + ribbonTabTable.Text + " ";
                triosTabLen = TextRenderer.MeasureText(ribbonTabTable.Text, ribbonTabTable.Font).Width;
            }

            // No Application Text (that way we can draw our own Document Name in the File Menu area)
            ApplicationText = string.Empty;

            //Localize Items that cannot be done in the RibbonDesigner
            applicationMenu1.OptionsButtonText = Resources.ApplicationMenu_Options;
            applicationMenu1.RecentDocumentsHeading = Resources.ApplicationMenu_RecentDocs;
            applicationMenu1.ExitButtonText = Resources.ApplicationMenu_Exit;

            menuItemEditScriptButtonToolbar.Activate += menuItemEditScriptButtonToolbar_Activate;
            menuItemDeleteScriptButtonToolbar.Activate += menuItemDeleteScriptButtonToolbar_Activate;

            { //set Editing Context to hidden for tabs irrelevant to the selected inst session type
                // The instrument type from the startup parameters is stored before the tab loop
                // reads AutoPilotSettings.
                EuphylliaAppWrap.Instance.AutoPilotSettings.InstrumentTypeStr = EuphylliaAppWrap.StartupParameters.InstrumentType;
                // Each tab is checked by its string Tag. The first three checks are independent
                // ifs. The scripting, kinetics and powder checks form one else-if chain, so at
                // most one of those applies to a tab.
                foreach (RibbonTab tab in ribbon1.Tabs) {
                    string tag = tab.Tag as string;
                    // A tab tagged "FT" is hidden unless option key 2 is enabled. A tab tagged
                    // "MWD" is hidden unless option key 1 is enabled.
                    if (tag == "FT" && !EuphylliaAppWrap.Instance.IsOptionKeysEnabled(2L)) {
                        tab.EditingContextReference = HiddenEditingContextReference;
                    }
                    if (tag == "MWD" && !EuphylliaAppWrap.Instance.IsOptionKeysEnabled(1L)) {
                        tab.EditingContextReference = HiddenEditingContextReference;
                    }
                    // Any tag containing "Sollia" is hidden regardless of option keys.
                    if (!string.IsNullOrEmpty(tag) && tag.Contains("Sollia")) {
                        tab.EditingContextReference = HiddenEditingContextReference;
                    }
                    // When auto pilot is disabled, both scripting tabs are hidden.
                    if (!string.IsNullOrEmpty(tag) && (tag.Contains("TriosScripting") || tag.Contains("TriosUserScripting"))
                        && !EuphylliaAppWrap.Instance.AutoPilotSettings.AutoPilotEnabled) {
                        tab.EditingContextReference = HiddenEditingContextReference;
                    } else if (!string.IsNullOrEmpty(tag) && tag.Contains("TriosUserScripting")) {
                        tab.EditingContextReference = HiddenEditingContextReference;
                        const string REL_PATH_SETTINGS = "Settings";
                        var settingsPath = CalroVex.Utils.MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.Global, REL_PATH_SETTINGS);
                        if (System.IO.Directory.Exists(settingsPath)) {
                            string settingsFile = Path.Combine(settingsPath, "ScriptRibbonSettings.xml");
                            if (File.Exists(settingsFile)) {
                                // Any exception while reading the file or rebuilding the tab from
                                // XML is discarded, so startup continues with whatever the tab
                                // holds. RibbonClick is passed so that restored buttons route
                                // their clicks through the normal ribbon handler.
                                try {
                                    if (tab is CalroVex.TriosUI.SerializableRibbonTab ribbonScriptTab) {
                                        ribbonScriptTab.FromXML(File.ReadAllText(settingsFile), RibbonClick);
                                    }
                                } catch { }
                            }
                        }
                        // An empty reference makes the tab visible, but only if loading produced
                        // at least one chunk. An empty or missing file leaves it hidden.
                        if (EuphylliaAppWrap.Instance.AutoPilotSettings.AutoPilotEnabled && tab.Chunks.Count > 0)
                            tab.EditingContextReference = "";
                    } else if (tag == "KineticsChunkFunctions"
                        && !EuphylliaAppWrap.Instance.IsOptionKeysEnabled(8L)
                        && !EuphylliaAppWrap.Instance.IsOptionKeysEnabled(65536L)) {
                        tab.EditingContextReference = HiddenEditingContextReference;
                    } else if (tag == "PowderAnalysisTab"
                        && !EuphylliaAppWrap.Instance.IsOptionKeysEnabled(16777216L)) {
                        tab.EditingContextReference = HiddenEditingContextReference;
                    }
                }
            }

            LoadLayout();

            // Status bar strips are created only when absent. The extended strip is created
            // without separators.
            if (statBar1.MainStrip == null) {
                statBar1.MainStrip = new StatusBarStrip();
            }
            if (statBar1.ExtendedStrip == null) {
                statBar1.ExtendedStrip = new StatusBarStrip();
                statBar1.ExtendedStrip.DrawSeparators = false;
            }
            // A click opens the context menu stored in the Tag of whichever enabled widget lies
            // under the cursor. The cursor is converted to the status bar's client coordinates
            // both for the hit test and for placing the menu. Both strips are scanned.
            statBar1.MouseClick += (sender, args) => {
                foreach (WidgetBase w in statBar1.MainStrip.Items) {
                    if (!w.Enabled)
                        continue;
                    if (w.Tag is ContextMenu cm) {
                        Control c = sender as Control;
                        if (w.Bounds.Contains(c.PointToClient(Cursor.Position))) {
                            cm.Show(w.HostControl, c.PointToClient(Cursor.Position));
                        }
                    }
                }
                foreach (WidgetBase w in statBar1.ExtendedStrip.Items) {
                    if (!w.Enabled)
                        continue;
                    if (w.Tag is ContextMenu cm) {
                        Control c = sender as Control;
                        if (w.Bounds.Contains(c.PointToClient(Cursor.Position))) {
                            cm.Show(w.HostControl, c.PointToClient(Cursor.Position));
                        }
                    }
                }
            };
            dockManager1.AutoHideShowOnMouseHover = false;

            // The WPF Application object is created only if none exists, because its constructor
            // makes it Application.Current. OnExplicitShutdown keeps closing a WPF window from
            // ending the WPF application.
            if (System.Windows.Application.Current == null)
                new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
            // Merges the shared dictionary into application resources so WPF elements that resolve
            // application-level resources can find its entries.
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new TASharedDictionary());

            EuphylliaAppWrap.Instance.InitUiComponents(this, dockManager1);
            // Registers FrameOnIdle with the idle scheduler, passing 5 and a one-second TimeSpan.
            EuphylliaAppWrap.Instance.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 1), FrameOnIdle);
            // The ribbon stays disabled until UpdateUi(true) runs after startup succeeds, so
            // commands cannot fire before the instrument and results manager are ready.
            this.ribbon1.Enabled = false;
            this.ribbon1.SelectedTabChanged += this.RibbonSelectedTabChanged;
        }

        /// <summary>
        /// Shows the kinetics disclaimer the first time the kinetics tab is selected. The flag
        /// limits it to once per form instance, and a null SelectedTab is skipped by the is-object
        /// test.
        /// </summary>
        private void RibbonSelectedTabChanged(object sender, EventArgs e) {
            if (this.ribbon1.SelectedTab is object
                && (string)this.ribbon1.SelectedTab.Tag == "KineticsChunkFunctions"
                && !this._kineticTabvisited) {
                this._kineticTabvisited = true;
                // Kinetics Analysis Disclaimer.
                CalroVex.Utils.TAMessageBox.Show(Resources.KineticsAnalysisDisclaimerContent,
                    Resources.KineticsAnalysisDisclaimerTitle,
                    MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Writes the user script tab's XML to Settings\ScriptRibbonSettings.xml under the global
        /// application data path, creating the folder if needed. The file is overwritten, not
        /// appended, and the constructor reads this same file at the next start.
        /// </summary>
        public void SerializeScriptButtons() {
            {
                const string REL_PATH_SETTINGS = "Settings";
                var settingsPath = CalroVex.Utils.MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.Global, REL_PATH_SETTINGS);
                if (!Directory.Exists(settingsPath))
                    Directory.CreateDirectory(settingsPath);
                string settingsFile = Path.Combine(settingsPath, "ScriptRibbonSettings.xml");
                using (StreamWriter writer = new StreamWriter(settingsFile, false)) {
                    writer.Write(UserScriptButtonTab.ToXml());
                }
            }
        }

        public CalroVex.TriosUI.SerializableRibbonTab UserScriptButtonTab { get { return userScriptButtonTab; } }

        /// <summary>
        /// The menu item's Tag carries the button to delete. The loop stops at the first chunk
        /// containing that button.
        /// </summary>
        private void menuItemDeleteScriptButtonToolbar_Activate(object sender, EventArgs e) {
            Button b = ((sender as MenuItem).Tag as Button);
            for (int i = 0; i < UserScriptButtonTab.Chunks.Count; i++) {
                RibbonChunk c = UserScriptButtonTab.Chunks[i] as RibbonChunk;
                if (c.Items.Contains(b)) {
                    c.Items.Remove(b);
                    // A chunk left empty is removed too. For example, deleting the only button of
                    // the last chunk leaves zero chunks, so the tab is then hidden.
                    if (c.Items.Count == 0)
                        UserScriptButtonTab.Chunks.Remove(c);
                    break;
                }
            }
            if (UserScriptButtonTab.Chunks.Count < 1)
                userScriptButtonTab.EditingContextReference = HiddenEditingContextReference;
            // Saves right away so the deletion survives a restart.
            SerializeScriptButtons();
        }

        private void menuItemEditScriptButtonToolbar_Activate(object sender, EventArgs e) {
            var dialog = new Trios.PyThunkHelpers.QCView.ScriptButtonDialog();
            dialog.ToolbarButton = true;
            dialog.OKBUTTON.Content = "Change";
            // Makes the main form the owner of the WPF dialog through its window handle, so the
            // dialog stays above it.
            var interopHelper = new System.Windows.Interop.WindowInteropHelper(dialog);
            interopHelper.Owner = EuphylliaAppWrap.Instance.MainForm.Handle;
            Button b = ((sender as MenuItem).Tag as Button);
            dialog.ButtonTextTextBox.Text = b.Text;
            dialog.ButtonDescriptionTextBox.Text = b.ToolTip?.Description;
            // Button tags have the form "ScriptActivate|" followed by the script path. For
            // example, "ScriptActivate|run.py" gives "run.py". The same prefix is written back
            // when the dialog is accepted.
            dialog.ScriptPathTextBox.Text = b.Tag.ToString().Substring("ScriptActivate|".Length);
            if (b.Image != null)
                dialog.SampleButton.ButtonImage = CreateBitmapSourceFromBitmap(b.Image);
            // ShowDialog returns a nullable bool, so only an explicit true applies the changes.
            // The tooltip is rebuilt from the new text and description, and the result is saved.
            if (dialog.ShowDialog() == true) {
                b.Image = dialog.ToolbarButtonImage;
                b.Text = dialog.ButtonTextTextBox.Text;
                b.Tag = "ScriptActivate|" + dialog.ScriptPathTextBox.Text;
                b.ToolTip = new SuperToolTip(b.Text) { Description = dialog.ButtonDescriptionTextBox.Text };
                SerializeScriptButtons();
            }
        }
        /// <summary>
        /// Converts a drawing image into a frozen WPF bitmap. A null image throws before the try
        /// block. Any later failure returns null.
        /// </summary>
        public static BitmapSource CreateBitmapSourceFromBitmap(System.Drawing.Image bitmap) {
            if (bitmap == null)
                throw new ArgumentNullException("bitmap");
            try {
                using (var stream = new MemoryStream()) {
                    // The image is encoded as PNG into memory and rewound so the decoder reads
                    // from the start.
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    stream.Seek(0, SeekOrigin.Begin);
                    if (MainApp.App.MainForm.InvokeRequired) {
                        // The delegate binds to the Stream overload, so decoding runs on the main
                        // form's thread when called from another thread. Invoke blocks until it
                        // returns, which lets the stream's using block dispose it afterwards.
                        return (BitmapSource)MainApp.App.MainForm.Invoke(new Func<Stream, BitmapSource>(CreateBitmapSourceFromBitmap), stream);
                    } else
                        return CreateBitmapSourceFromBitmap(stream);
                }
            } catch (System.Exception) {
                return null;
            }
        }
        private static BitmapSource CreateBitmapSourceFromBitmap(Stream stream) {
            // OnLoad reads the whole stream during creation, so the bitmap does not depend on the
            // stream once the caller disposes it.
            BitmapDecoder bitmapDecoder = BitmapDecoder.Create(
                stream,
                BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.OnLoad);

            // This will disconnect the stream from the image completely...
            WriteableBitmap writable = new WriteableBitmap(bitmapDecoder.Frames.Single());
            // Freezing makes the bitmap immutable, so it can be used from threads other than the
            // one that created it.
            writable.Freeze();
            return writable;
        }

        public static DateTime QuadaRioStartTime { get; set; }
        public static bool InstInfoOutDated { get; set; }


        public InstrumentUIHelper UiHelper {
            get {
                // The helper is created on first access through the setter and reused afterwards.
                return _uiHelper ?? (UiHelper = new InstrumentUIHelper(ribbon1, statBar1, RibbonClick));
            }
            set { _uiHelper = value; }
        }
        private AutomationCommands AutomationItems { get; set; }
        public EuphylliaAppWrap eu { get { return EuphylliaAppWrap.Instance; } }
        public Documents DocumentsManager { get { return EuphylliaAppWrap.Instance.DocumentsManager; } }
        public static string AutomationCommands { get; set; }

        protected override void OnPaintBackground(PaintEventArgs e) {
            // Exceptions thrown while painting the background are discarded.
            try { base.OnPaintBackground(e); } catch { }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke from InitializeNonUi. False closes the form. True
        /// finishes startup in order: enable the ribbon, start the results manager, close the
        /// splash, set the title, log, sync user level, and start online data.
        /// </summary>
        private void UpdateUi(bool isDataLoaded) {
            if (isDataLoaded) {
                try {
                    this.ribbon1.Enabled = true;
                    this._splashDialog.SetDescriptionText(Resources.SplashResultsManagerInit);
                    EuphylliaAppWrap.Instance.InitResultsManager(GetDefaultResultsManagerSettings());

                    EuphylliaAppWrap.Instance.Guardian.LoggingEvent += (sender, args) => PostGuardianLog(args);

                    Refresh();
                    this._splashDialog.Close();
                    this._splashDialog.Dispose();
                    // The splash field is cleared after disposal.
                    this._splashDialog = null;
                    EuphylliaAppWrap.Instance.ShowQueuedRestApiRemoteAccessDeniedDialogIfNeeded();

                    if (EuphylliaAppWrap.Instance.Instrument != null) {
                        System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                        System.Diagnostics.FileVersionInfo f = System.Diagnostics.FileVersionInfo.GetVersionInfo(assembly.Location);
                        string versionstr = f.FileVersion;
                        // Offline sessions take the serial number from the startup parameters for
                        // the title. Online sessions use the instrument name. Both include the
                        // file version of the running assembly.
                        if (EuphylliaAppWrap.StartupParameters.InstOffline)
                            Title = string.Format(Resources.TitleTemplateText, EuphylliaAppWrap.StartupParameters.InstSerialNo, versionstr);
                        else
                            Title = string.Format(Resources.TitleTemplateText, EuphylliaAppWrap.Instance.Instrument.Name, versionstr);
                    }

                    NotifyVersionInformation();
                    EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Verbose, 10136,
                            string.Format(Resources.NotifyOSVer, Environment.OSVersion.Version, Environment.Version));

                    if (EuphylliaAppWrap.Instance.Instrument != null) {
                        EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Verbose, 10140,
                            string.Format(Resources.NotifyInstrument, EuphylliaAppWrap.Instance.Instrument.Name, EuphylliaAppWrap.Instance.Instrument.ConnectionPoint));
                    }
                    EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Verbose, 10600,
                        string.Format(Resources.NotifyUserLoggedIn,
                        EuphylliaAppWrap.Instance.Guardian.CurrentUser.Name, EuphylliaAppWrap.Instance.UserLevel));
                    // Installed keys are logged only when the guardian is active.
                    if (EuphylliaAppWrap.Instance.Guardian.Active) {
                        NotifyInstalledKeys();
                    }
                    var inst = EuphylliaAppWrap.Instance.Instrument;
                    if (inst != null) {
                        // The guardian will update in the master/slave scenario
                        if (!EuphylliaAppWrap.Instance.OverrideIsMaster)
                            EuphylliaAppWrap.Instance.IsMaster = inst.IsMaster;
                        if (!EuphylliaAppWrap.Instance.OverrideUserLevel && !EuphylliaAppWrap.Instance.Guardian.Active)
                            EuphylliaAppWrap.Instance.UserLevel = inst.UserLevel;
                        // Used to get password check and error reporting
                        inst.UserLevel = EuphylliaAppWrap.Instance.UserLevel;
                    }
                    if (EuphylliaAppWrap.Instance.Instrument is IInstrumentNotifications iNotifications) {
                        iNotifications.PostDeferredNotifications();
                    }

                    // Startup data is saved before online data starts, so the startup parameters
                    // already hold the serial number and connection time.
                    SaveStartupData();

                    //Initialize data via OnlineData object
                    EuphylliaAppWrap.Instance.InitOnlineData();

                    if (EuphylliaAppWrap.Instance.Instrument is IInstrumentInitialization iInitialization) {
                        iInitialization.OnInitializationComplete();
                    }
                } catch (Exception ex) {
                    Trace.WriteLine(ex.Message);
                    if (EuphylliaAppWrap.Instance != null) {
                        EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Exception, 10027, Resources.UiInitializationFailed, ex);
                        Close();
                    } else {
                        throw;
                    }
                }
            } else {
                Close();
            }
        }

        private static void NotifyVersionInformation() {
            string installerVersion = TRIOSInstallerVersionNumber.ToString();
            string buildVersion = CalroVex.Utils.TRIOSVersionNumber.ToString();
            string text = string.Format(Resources.NotifyBuild, buildVersion, installerVersion);
            EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Verbose, 10132, text);
        }

        private IResultsManagerDefaultSettings GetDefaultResultsManagerSettings() {
            // An instrument that supplies its own defaults is used. When there is no instrument,
            // or it lacks that interface, a new default settings object is returned.
            return EuphylliaAppWrap.Instance.Instrument is ISupportCustomResultManagerDefaults supportsVersion
               ? supportsVersion.GetDefaultResultsManagerSettings()
               : (IResultsManagerDefaultSettings)new ResultsManagerDefaultSettings();
        }

        private static void NotifyInstalledKeys() {
            string keyedOptions = EuphylliaAppWrap.Instance.GetKeyedOptionsString();
            // Nothing is logged when the keyed options string is null, empty or whitespace.
            if (!string.IsNullOrWhiteSpace(keyedOptions)) {
                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Verbose, 10141,
                    string.Format(Resources.NotifyKeysInstalled, keyedOptions));
            }
        }

        private static void SaveStartupData() {
            // save all parameters - this ensures that the StartupParameters class has all the necessary info for a startup dialog.
            if (string.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.InstSerialNo)) {
                if (EuphylliaAppWrap.Instance.Instrument != null) {
                    EuphylliaAppWrap.StartupParameters.InstSerialNo = EuphylliaAppWrap.Instance.Instrument.SerialNumber;
                }
            }
            StartupParameters.InstInfoVerified = true;
            EuphylliaAppWrap.StartupParameters.Connected = DateTime.Now;
            EuphylliaAppWrap.StartupParameters.InstOffline = false;
        }

        /// <summary>Occurs when the form is loaded on startup.</summary>
        private void EuphylliaMainFormLoad(object sender, EventArgs e) {
            // The splash is shown before startup, and NonUiInit receives it so the splash can be
            // updated while startup runs.
            _splashDialog = new Trios.Dialogs.Splash();
            _splashDialog.Show(this);

            try {
                // The instrument factory decides from the startup parameters whether startup runs
                // synchronously here or on a background thread. In the synchronous case, Invoke
                // calls inside InitializeNonUi run directly because they are already on the UI
                // thread.
                if (InstrumentFactory.UseMainThreadOnStartup(EuphylliaAppWrap.StartupParameters)) {
                    InitializeNonUi();
                } else {
                    CreateInstrumentStartupThread();
                }
            } catch (Exception ex) {
                Trace.WriteLine(ex.Message);
                if (EuphylliaAppWrap.Instance != null) {
                    EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Exception, 10028, Resources.UiInitializationFailed, ex);
                    Close();
                } else {
                    throw;
                }
            }

            // For UI cultures whose tag does not start with "en-", the Home tab caption is padded
            // with spaces on both sides until it is at least as wide as "Experiment" in the same
            // font.
            if (!System.Globalization.CultureInfo.CurrentUICulture.IetfLanguageTag.StartsWith("en-")) {
                // Determines longest possible tab text and spreads out the given tab name accordingly
                int caption = TextRenderer.MeasureText("Experiment", ribbonTabHome.Font).Width;
                int cTxt = TextRenderer.MeasureText(ribbonTabHome.Text, ribbonTabHome.Font).Width;
                while (cTxt < caption) {
                    ribbonTabHome.Text = " " + ribbonTabHome.Text + " ";
                    cTxt = TextRenderer.MeasureText(ribbonTabHome.Text, ribbonTabHome.Font).Width;
                }
            }
        }

        private void CreateInstrumentStartupThread() {
            // The thread is a background thread, so it does not keep the process alive after the
            // form closes. It copies the current culture so formatting on it matches the UI
            // thread.
            var startupThread = new System.Threading.Thread(InitializeNonUi) {
                IsBackground = true,
                Name = string.Format("{0}", "Startup"),
                CurrentCulture = Thread.CurrentThread.CurrentCulture
            };
            startupThread.Start();
        }

        protected override bool ProcessDialogKey(Keys keyData) {
            // Keys are matched as exact flag combinations, so Ctrl+Shift+Alt+F5 reaches only the
            // first case. Every key is still passed to the base class.
            switch (keyData) {
                case Keys.F5 | Keys.Control | Keys.Shift | Keys.Alt:
                    EuphylliaAppWrap.Instance.DumpWorkingSetOnNextIdle = true;
                    MemoryAccount();
                    break;
                case Keys.F5 | Keys.Control | Keys.Shift:
                    // The memory label is created once and kept, so pressing the key again adds
                    // nothing.
                    if (_memoryLabel == null) {
                        _memoryLabel = new MemoryWatchStatusbarLabel(this.CreateNewStatusBarItem(StatusBarItem.StatusBarLabel) as IStatusBarLabel);
                        _memoryLabel.Add(StatusBarPosition.Right);
                    }
                    break;
                default:
                    break;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void MemoryAccount() {
            MemoryWatchDialog f = new MemoryWatchDialog();
            f.Show();
        }

        private void InitializeNonUi() {
            try {
                try {
                    EuphylliaAppWrap.Instance.NonUiInit(_splashDialog);
                    // Startup parameters are saved locally unless the instrument address is
                    // "localhost".
                    if (EuphylliaAppWrap.StartupParameters.InstDotIP != "localhost")
                        EuphylliaAppWrap.StartupParameters.SaveStartupParametersToLocalFiles();
                } catch (TriosInitializationException tie) {
                    // A non-master connection failure names the connected user and computer only
                    // when both are known; otherwise it uses the generic text. UpdateUi(false)
                    // then closes the form.
                    if (tie.InnerException is NonMasterConnectException nonMasterException) {
                        string xdlgText;
                        if (!string.IsNullOrEmpty(nonMasterException.UserName) && !string.IsNullOrEmpty(nonMasterException.ComputerName))
                            xdlgText = string.Format(Resources.UiInitializationFailedAlreadyConnected,
                                nonMasterException.UserName, nonMasterException.ComputerName);
                        else
                            xdlgText = Resources.UiInitializationFailedAlreadyConnectedNoUser;
                        EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Exception, 10703, xdlgText, null, false, true);
                        this.Invoke(new UpdateUiDelegate(UpdateUi), false);
                        return;
                    }

                    // The inner exception's message is checked when there is one, using a
                    // substring match. The general catch below compares whole messages for
                    // equality.
                    Exception innerException = tie.InnerException ?? tie;
                    String msg = innerException.Message;
                    if (msg.Contains(INCORRECTINSTSERIALNUMBER)) {
                        Reconnect();
                        return;
                    }

                    if (msg.Contains(QUITINGAPP)) {
                        this.Invoke(new MethodInvoker(Close));
                        return;
                    }

                    // Other initialization failures are reported with the exception's own
                    // notification number before the form is closed.
                    EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Exception, tie.NotificationNumber, msg, innerException, false, true);

                    this.Invoke(new UpdateUiDelegate(UpdateUi), false);
                    return;
                } catch (Exception ex) {
                    if (ex.Message == INCORRECTINSTSERIALNUMBER) {
                        Reconnect();
                        return;
                    }

                    if (ex.Message == QUITINGAPP) {
                        this.Invoke(new MethodInvoker(Close));
                        return;
                    }

                    string defaultExceptionErrorMessage = Resources.DefaultNonUIErrorMessage;
                    EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Exception, 10700,
                        string.Format(defaultExceptionErrorMessage, ex.Message), ex, true, true);
                    this.Invoke(new UpdateUiDelegate(UpdateUi), false);
                    return;
                }
            } finally {
                // The finally block runs on every path, including the early returns, so the
                // listening threads are stopped whether startup succeeds or fails.
                QuadaRio.ConnectionHelper.StopListeningThreads();
            }

            // Reached only when initialization raised no exception. UpdateUi(true) runs on the UI
            // thread while this thread waits for it.
            this.Invoke(new UpdateUiDelegate(UpdateUi), true);

            if (EuphylliaAppWrap.Instance.Instrument is IInstrumentAr ar && ar.IsOnline && ar.RheoGuideCompatible) {
#pragma warning disable VSTHRD002 // Avoid problematic synchronous waits
                // For an online instrument that is RheoGuide compatible, the touchscreen link is
                // set up and its result is awaited synchronously, which blocks the current thread
                // until it completes.
                _ = Trios.Bqr.TouchscreenLink.TouchscreenLinkFactory.InitializeAsync(-1, CancellationToken.None).Result;
#pragma warning restore VSTHRD002 // Avoid problematic synchronous waits
            }
        }
    }
}
