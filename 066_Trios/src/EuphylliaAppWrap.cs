/*
 * Routes menu and ribbon commands to the application's views, tool windows, managers and
 * instrument, and holds fields that the rest of this partial class shares. The public HandleCmd
 * puts the script handler's pre- and post-consumers around HandleCmdMain. HandleCmdMain asks each
 * consumer in a fixed order and stops at the first that reports the command handled. Last in that
 * chain comes a string switch in the private HandleCmd overload for commands the application runs
 * itself, such as file, edit, view, script, help and control commands, including starting a
 * separate process for another instrument. An exception from any consumer is caught once in
 * HandleCmdMain and reported as a notification without a dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;

using Infragistics.Win.UltraWinGrid;

using Divelements.SandRibbon;

using ActiproSoftware.UIStudio.Dock;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.RibbonSupport;
using CalroVex.TriosUI;
using CalroVex.Utils;


using System.Linq;
using System.Security.Principal;

using CalroVex.CommonComponents.TriosScripting;
using CalroVex.CommonComponents.UI;
using System.Windows.Controls;

using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Common.PublicInterfaces.Guardian;


using TriosAppHelper = Trios.PyThunkHelpers.TriosAppHelper;

using Trios.PyThunkHelpers.QCView;
using Trios.ToolWindows;
using Trios.DocumentManagers;
using Trios.DocTabs;
using Trios.Bqr.IntegrationTests;
using ApplicationPreferences = Trios.ApplicationPreferences;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk;
using System.Windows.Threading;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using DocumentManagerResources = Trios.DocumentManagers.DocumentManagerResources;
using Trios.MenuCmd;

using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Common.TriosRestApi;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.Common.General.ModalDialogSentinel;
using File = System.IO.File;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi;

namespace Trios
{
    public partial class EuphylliaAppWrap : IScriptApp, IMainApp, INotifyable2, IToolWindowHost, IXAMLSupportApp, ICommandRouter,
        IGeometryApp, IHasInstrument, IStatusBarHost, IRibbonHost, IVariablesApp, IDocViewApp,
        ICmdConsumerExtended, IOptionsHost, IKeyedOptionsApp, IKeyedOptionsFromMfgProvider, IToolWindowProvider, IAppInstruments,
        IAppAutomation, IHasPyThunkInterfaceFactory, IGuardianLicensing, IGuardianUserResolver, INotifyPropertyChanged,
        IPerformBatchOnDoc, IGuardianImportSupport, ISupportUnitPrefOverrides, IPdfPrinter, ITmaRestApiVerificationHost,
        IDscRestApiVerificationHost, ITgaRestApiVerificationHost, ISdtRestApiVerificationHost,
        IHrRestApiVerificationHost, IDmaRestApiVerificationHost, IRestApiTriJsonExportHost, IRestApiLicenseContext
    {
        //###########
        // flag to denote whether or not the application has been fully initialized
        private bool _initialized;
        /// <summary>
        /// Main form whose user script ribbon tab is extended by the AddUserScriptButton command
        /// and then written to disk by WriteScriptRibbonSettings.
        /// </summary>
        private EuphylliaMainForm _theForm;
        #region PublicInterfaces

        #region Items

        /// <summary>
        /// Public const values are copied into every assembly that reads them, so changing this
        /// extension means rebuilding those callers too.
        /// </summary>
        public const string DefaultKeyFileExtension = ".takey";
        #endregion

        #region IApplication

        private FullVariablesHandler _variablesHandler;
        private Documents _documentsManager;
        /// <summary>
        /// Asked to handle a command only near the end of HandleCmdMain, and only if it implements
        /// ICmdConsumer.
        /// </summary>
        private IInstrument _instrument;
        private List<IInstrument> _offlineInstruments;
        /// <summary>
        /// Readonly, so it can only be assigned in a constructor or initializer; later code reads
        /// the same preferences object.
        /// </summary>
        private readonly IPreferences _prefs;
        private Scheduler _idleScheduler;
        #endregion

        #region Designing

        #region ICmdConsumer members

        /// <summary>
        /// Returns true if the user command was handled.  Prevents parents up
        /// the chain from being queried.  This is because the command is globally
        /// visible.  Returning false if this object does not handle it will cause
        /// the parent (the form) to query its parent command handler.
        /// </summary>
        /// <param name="mi">Menu item.(contains menu id)</param>
        /// <returns>bool.</returns>
        public bool HandleCmd(MenuItemWrapper mi)
        {
            // Starts false so that, with no script handler, the main chain always runs.
            var handled = false;
            // The pre-consumer gets the first chance; if it returns true, the whole main chain is
            // skipped.
            if (ScriptHandler != null) handled = ScriptHandler.PreCmdConsumer.HandleCmd(mi);
            if (!handled)
            {
                handled = HandleCmdMain(mi);
            }

            // The post-consumer always runs after the main chain, whether or not the command was
            // handled, and its return value can mark the command handled but never clears an earlier result.
            if (ScriptHandler != null) handled = ScriptHandler.PostCmdConsumer.HandleCmd(mi) || handled;
            return handled;
        }

        /// <summary>
        /// Consumers are asked in this order: active document window, active tool window, online
        /// document, results manager, geometry manager, window manager, documents manager, analysis
        /// UI manager, instrument, this class's own switch, printing helper, debug tester, script
        /// command consumer. A command name claimed by an earlier consumer never reaches a later
        /// one, so moving a step changes which handler wins.
        /// </summary>
        private bool HandleCmdMain(MenuItemWrapper mi)
        {
            var handled = false;
            try
            {
                // The type pattern skips a null active window and any window that is not a command
                // consumer.
                if (ActiveDocWindow is ICmdConsumer consumer)
                {
                    handled = consumer.HandleCmd(mi);
                }

                //go to current tool form and try to handle
                if (!handled)
                {
                    // Reuses the same variable; the null check covers the case where no tool
                    // window is active.
                    consumer = ActiveToolWindowConsumer;
                    if (consumer != null)
                    {
                        handled = consumer.HandleCmd(mi);
                    }
                }

                if (!handled)
                {
                    // The online document is asked only if it implements ICmdConsumerExtended;
                    // otherwise the cast yields null and this step is skipped.
                    consumer = OnlineDoc as ICmdConsumerExtended;
                    if (consumer != null)
                    {
                        handled = consumer.HandleCmd(mi);
                    }
                }

                // command handled by results manager
                if (!handled)
                {
                    // No null check here, nor for the window and documents managers below, so
                    // these managers must exist before any command is routed.
                    handled = _resultsManager.HandleCmd(mi);
                }

                if (!handled)
                {
                    ICmdConsumer geoManager = GeometryManager;
                    if (geoManager != null)
                    {
                        handled = geoManager.HandleCmd(mi);
                    }
                }

                if (!handled)
                {
                    handled = _windowManager.HandleCmd(mi);
                }

                if (!handled)
                {
                    handled = _documentsManager.HandleCmd(mi);
                }

                if (!handled)
                {
                    handled = Analysis.AnalysisUIManager.Instance.HandleCmd(mi);
                }

                if (!handled)
                {
                    var instr = _instrument as ICmdConsumer;
                    if (instr != null)
                    {
                        handled = instr.HandleCmd(mi);
                    }
                }

                // Falls through to the switch below, whose default case returns false for names it
                // does not know.
                if (!handled)
                    handled =
                        HandleCmd(mi.MenuCmd,
                            mi.Parameter); //command handled directly

                if (!handled)
                {
                    handled = PrintingHelper.HandleCmd(mi);
                }

                if (!handled)
                {
                    handled = _debugTester.HandleCmd(mi);
                }

                // User script commands come last, so a script can only act on a command name that
                // no built-in consumer claims.
                if (!handled && ScriptHandler != null)
                {
                    handled = ScriptHandler.ScriptCmdConsumer.HandleCmd(mi);
                }
            }
            catch (Exception e)
            {
                // An exception from any step stops the chain. Because each assignment happens only
                // after its call returns, handled is still false, so this method returns false and
                // the public HandleCmd still runs its post-consumer. The value 12501 is passed to
                // the notifier as the code.
                CommandHandlingException(mi, e, Properties.Resources.HandleCommandNullFailed,
                    Properties.Resources.HandleCommandFailed, NotificationLevel.Error,
                    12501);
            }

            return handled;
        }

        /// <summary>
        /// With a null menu item or command name, the plain message is used. Otherwise the command
        /// name is put into {0}: for MenuCmd "FileOpen" and a format "Cannot run {0}", the text
        /// becomes "Cannot run FileOpen".
        /// </summary>
        private static void CommandHandlingException(MenuItemWrapper mi, Exception e, string messageNoCommand,
            string messageWithCommand, NotificationLevel level, ushort code)
        {
            string message =
                mi == null || mi.MenuCmd == null ? messageNoCommand : string.Format(messageWithCommand, mi.MenuCmd);
            MainAppNotify.NotifyNoDialog(level, code, message, e, true);
        }

        /// <summary>
        /// Writes the whole user script tab as XML into the current user's Settings data folder,
        /// creating the folder first. The writer opens with append false, so the file is replaced
        /// each time and always holds the tab's current state.
        /// </summary>
        private void WriteScriptRibbonSettings()
        {
            string settingsPath = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, "Settings");
            if (!Directory.Exists(settingsPath)) Directory.CreateDirectory(settingsPath);
            string filePath = Path.Combine(settingsPath, "ScriptRibbonSettings.xml");
            using (StreamWriter fileWriter = new StreamWriter(filePath, false))
            {
                fileWriter.Write(_theForm.UserScriptButtonTab.ToXml());
            }
        }

        /// <summary>
        /// handled starts true and only the default case clears it. Every matched case therefore
        /// reports handled, even when its own guard skips the action, such as a user without the
        /// needed permission or an edit command with no active view. The parameter carries the
        /// script path for script commands and the page name for ToolsOptions.
        /// </summary>
        private bool HandleCmd(string cmd, string parameter)
        {
            bool handled = true;

            switch (cmd)
            {
                #region Development and Test Menu

                case "DataFileObjectBrowser":
                    // Opens an object browser on the first document returned by the results
                    // manager's selection.
                    var debugWindow = new DebugView(_resultsManager.GetSelectedDocuments()[0]);
                    debugWindow.Show();
                    break;
                case "ShowOutputWindow":
                    var consoleWindow = new ConsoleView();
                    consoleWindow.Show();
                    break;

                case "BQRCommunicationTestForm":
                    var bqrTestForm = new BqrTestFormView();
                    bqrTestForm.Show(MainForm);
                    // Centres the test form over the main form after showing it. For example, with
                    // the main form at Left 100 and Width 800 and the test form 400 wide, Left
                    // becomes 100 + (800 - 400) / 2 = 300.
                    bqrTestForm.Left = MainForm.Left + (MainForm.Width - bqrTestForm.Width) / 2;
                    bqrTestForm.Top = MainForm.Top + (MainForm.Height - bqrTestForm.Height) / 2;

                    break;

                // Toggles the camera panel rather than forcing it open, so a second press hides
                // it.
                case "ViewCamera":
                    // Toggles the camera view toolbox.
                    ToggleToolWindowViewState("CameraPanel");
                    break;

                #endregion

                #region File Menu

                case "FileSetupExperiment":
                    // Shows the Results window only when it is absent, because toggling a window
                    // that is already open would close it.
                    if (!ToolWindowPresent("Results")) ToggleToolWindowViewState("Results");
                    // Clones the last experiment only when the Experiments context is already
                    // current and the instrument does not draw that pane itself, either because it
                    // is not a navigation provider or because it reports the pane as not
                    // owner-drawn.
                    if (CurrentContext == "Experiments" &&
                        !(Instrument is INavigationProvider instrumentWithProviderTabs &&
                          instrumentWithProviderTabs.IsPaneOwnerDrawn("Experiments")))
                    {
                        CloneLastExperiment(false);
                    }

                    IAppView aDoc = Instance?.ActiveView;
                    // With a report tab active, the context is left unchanged and the report
                    // receives a horizontal centre-align command instead.
                    if (!(aDoc is ReportTab report))
                    {
                        CurrentContext = "Experiments";
                    }
                    else
                    {
                        report.HandleCmd(new MenuItemWrapper("ReportCmdTglBtnHorAlignCenter"));
                    }

                    break;
                case "FileNewExperiment":
                    NewExperimentFile();
                    break;

                case "FileCloneLast":
                    // Runs only for a user with the save-procedures setting enabled; otherwise
                    // nothing happens, though the command still counts as handled.
                    if (MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants
                        .Modify_SaveProceduresSetting))
                        CloneLastExperiment(false);
                    break;
                case "ViewInstrumentExplorer":
                    // Shows the instrument picker, then stops the connection helper's listening
                    // threads whatever the user chose.
                    var iA =
                        QuadaRio.ConnectionHelper.ShowInstrumentView(StartupParameters.InstSerialNo, string.Empty,
                            Instance.AutoPilotSettings.AutoPilotEnabled);
                    QuadaRio.ConnectionHelper.StopListeningThreads();
                    // An empty serial number means no instrument was picked, so nothing is
                    // launched.
                    if (!string.IsNullOrEmpty(iA.instSerialNo))
                    {
                        var instAccess = iA;
                        // Picking the instrument this process is already connected to shows a
                        // warning, except when the address is localhost or the type is ARESG2 or
                        // RSAG2, compared in upper case.
                        if (instAccess.instSerialNo == StartupParameters.InstSerialNo &&
                            instAccess.dotIP != "localhost" && instAccess.type.ToUpper() != "ARESG2" &&
                            instAccess.type.ToUpper() != "RSAG2")
                        {
                            TAMessageBox.Show(Instance.MainForm, Properties.Resources.InvalidSelection,
                                Properties.Resources.AlreadyConnected, MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            // Starts another copy of the executable directly rather than through
                            // the shell, passing serial, type, address:port, offline flag, hidden
                            // connection form and user level. While guardian overrides are active,
                            // Administrator is passed; otherwise the descrambled level of the
                            // picked entry is passed.
                            ProcessStartInfo info = new ProcessStartInfo("trios.exe");
                            info.UseShellExecute = false;
                            // For a local entry, the address is always "localhost" and offline is
                            // always true. For example, port 8080 gives "--ip localhost:8080
                            // --offline true".
                            if (instAccess.dotIP == "localhost")
                                info.Arguments =
                                    string.Format(
                                        "--serial {0} --type {1} --ip {2}:{3} --offline true --hideconnform true --userlevel {4}",
                                        instAccess.instSerialNo,
                                        instAccess.type,
                                        "localhost",
                                        instAccess.portNo.ToString(CultureInfo.InvariantCulture),
                                        ((IGuardianOverrides)Instance.Guardian).Active
                                            ? UserLevels.Administrator.ToString()
                                            : UserLevelsScrambler.DeScramble(instAccess.userLevel));
                            else
                                info.Arguments =
                                    string.Format(
                                        "--serial {0} --type {1} --ip {2}:{3} --offline {4} --hideconnform true --userlevel {5}",
                                        instAccess.instSerialNo,
                                        instAccess.type,
                                        instAccess.dotIP,
                                        instAccess.portNo.ToString(CultureInfo.InvariantCulture),
                                        instAccess.dotIP != null && instAccess.dotIP == "localhost"
                                            ? "true"
                                            : "false",
                                        ((IGuardianOverrides)Instance.Guardian).Active
                                            ? UserLevels.Administrator.ToString()
                                            : UserLevelsScrambler.DeScramble(instAccess.userLevel));
                            // WaitForInputIdle blocks this thread until the started process's
                            // message loop is waiting for input.
                            var p = Process.Start(info);
                            p.WaitForInputIdle();
                        }
                    }

                    break;
                case "FileNewOverlay":
                    // Overlays are created with manual creation type, while FileNewAnalysis below
                    // uses the New type.
                    _resultsManager.Create(ResultsDocType.Overlay, ResultsDocCreationType.Manual);
                    break;

                case "FileNewAnalysis":
                    _resultsManager.Create(ResultsDocType.Analysis, ResultsDocCreationType.New);
                    break;

                case "FileOpen":
                    _documentsManager.Open(DocumentType.Results, Prefs);
                    break;

                case "FileImportTextJelly":
                    _documentsManager.OpenImportTextFile(Prefs);
                    break;

                case "EditCopy":
                    // The edit commands cast the active view to IEditableView. Cut, Paste and
                    // Delete act only when the view reports that it can do so.
                    if (ActiveView != null) ((IEditableView)ActiveView).Copy();
                    break;

                case "EditCut":
                    if (ActiveView != null && ((IEditableView)ActiveView).CanCut) ((IEditableView)ActiveView).Cut();
                    break;

                case "EditPaste":
                    if (ActiveView != null && ((IEditableView)ActiveView).CanPaste) ((IEditableView)ActiveView).Paste();
                    break;

                case "EditDelete":
                    if (ActiveView != null && ((IEditableView)ActiveView).CanDelete) ((IEditableView)ActiveView).Delete();
                    break;


                #endregion

                #region View Tab Menu

                case "ViewScope":
                    ToggleToolWindowViewState("PointGraph");
                    break;

                case "ApexGraph":
                    ToggleToolWindowViewState("ApexGraph");
                    break;

                case "FileSendImage":
                    SendToImageFile();
                    break;

                case "ViewResultsManager":
                    ToggleToolWindowViewState("Results");
                    break;

                case "ViewGeometryManager":
                    // ShowToolWindow, unlike the toggle, keeps an open Results window open before
                    // the context switches to Geometry or History.
                    ShowToolWindow("Results");
                    CurrentContext = "Geometry";
                    break;
                case "ViewHistoryManager":
                    ShowToolWindow("Results");
                    CurrentContext = "History";
                    break;

                case "ScriptActivateFromQC":
                case "ScriptActivateFromQCGuidedMethods":
                    // Before running a script from the QC view, a visible QC view is hidden and
                    // the form is marked as running a QC script.
                    var qcView = OneTouchView;
                    if (qcView != null && qcView.IsVisible)
                        ToggleQCView(QCViewTrayToShow.Unchanged);

                    ((EuphylliaMainForm)MainForm).QCModeRunScript = true;
                    // The form flag ensures the observer for SH_ABOUTTOTERMINATE is registered
                    // only once, however many QC scripts are run.
                    if (!((EuphylliaMainForm)MainForm).QCObserverCreated)
                    {
                        TANotificationCenter.NotificationCenter.Manager.addObserver("SH_ABOUTTOTERMINATE",
                            ScriptEventHost_RunStateChanged);
                        ((EuphylliaMainForm)MainForm).QCObserverCreated = true;
                    }

                    // The third argument is true only for the guided methods variant. If the
                    // script does not start, the QC flag is cleared and a QC view hidden above is
                    // shown again.
                    if (!RunPythonScriptFromMenuItem(parameter, true,
                            cmd == "ScriptActivateFromQCGuidedMethods"))
                    {
                        ((EuphylliaMainForm)Instance.MainForm).QCModeRunScript = false;
                        if (qcView != null && !qcView.IsVisible) ToggleQCView(QCViewTrayToShow.Unchanged);
                    }

                    break;

                case "ScriptActivate":
                    RunPythonScriptFromMenuItem(parameter, false, false);
                    break;
                case "AddUserScriptButton":
                    // The WPF dialog is given the main form's window handle as owner, so
                    // CenterOwner centres it over that WinForms window.
                    ScriptButtonDialog sbDialog = new ScriptButtonDialog
                    { WindowStartupLocation = WindowStartupLocation.CenterOwner };
                    var helper = new WindowInteropHelper(sbDialog) { Owner = Instance.MainForm.Handle };
                    sbDialog.ToolbarButton = true;
                    if (sbDialog.ShowDialog() == true)
                    {
                        _theForm.UserScriptButtonTab.EditingContextReference = "";
                        Divelements.SandRibbon.Button userButton = new Divelements.SandRibbon.Button();
                        userButton.Guid = Guid.NewGuid();
                        userButton.Image = sbDialog.ToolbarButtonImage;
                        userButton.Text = sbDialog.ButtonTextTextBox.Text;
                        // The tag pairs the ScriptActivate command with the chosen script path,
                        // which is the parameter that the ScriptActivate case passes on.
                        userButton.Tag = "ScriptActivate|" + sbDialog.ScriptPathTextBox.Text;
                        userButton.TextContentRelation = TextContentRelation.Auto;
                        userButton.ToolTip = new SuperToolTip(userButton.Text)
                        { Description = sbDialog.ButtonDescriptionTextBox.Text };
                        userButton.Activate += _theForm.RibbonClick;
                        RibbonChunk currentChunk = null;
                        // The button goes into the first chunk holding fewer than three items; if
                        // every chunk is full, a new chunk is added. For example, chunks with 3, 3
                        // and 2 items take the button into the third, while chunks with 3 and 3
                        // items get a new chunk.
                        foreach (RibbonChunk chunk in _theForm.UserScriptButtonTab.Chunks)
                        {
                            if (chunk.Items.Count < 3)
                            {
                                currentChunk = chunk;
                                break;
                            }
                        }

                        if (currentChunk == null)
                        {
                            currentChunk = new RibbonChunk();
                            currentChunk.FurtherOptions = false;
                            _theForm.UserScriptButtonTab.Chunks.Add(currentChunk);
                        }

                        currentChunk.Items.Add(userButton);
                        (_theForm.Ribbon as Divelements.SandRibbon.Ribbon).SelectedTab = _theForm.UserScriptButtonTab;
                        // Saves the tab after every added button, so the file on disk follows each
                        // change.
                        WriteScriptRibbonSettings();
                    }

                    break;

                case "ScriptFileNew":
                    // The new document is registered with the script document manager before it is
                    // displayed, and the Results window is shown with the Script context selected.
                    var scriptDoc = new ScriptDocument(null);
                    Instance.ScriptDocManager.AddScriptDocument(scriptDoc);
                    ShowToolWindow("Results");
                    CurrentContext = "Script";
                    WindowManager.DisplayDocumentWindow(scriptDoc);
                    break;

                case "ScriptPythonNew":
                    var pythonScriptDoc = new PythonDocument(null);
                    Instance.ScriptDocManager.AddScriptDocument(pythonScriptDoc);
                    ShowToolWindow("Results");
                    CurrentContext = "Script";
                    WindowManager.DisplayDocumentWindow(pythonScriptDoc);
                    break;

                case "ScriptEnableUI":
                    TriosAppHelper.Instance().SetUIEnabled(true);
                    break;

                case "ScriptDisableUI":
                    TriosAppHelper.Instance().SetUIEnabled(false);
                    break;

                case "ScriptRibbon":
                    TriosAppHelper.Instance().SetAutoPilotRibbon();
                    break;

                case "ViewNotifications":
                    ToggleToolWindowViewState("Notifications");
                    break;

                case "TALayout":
                    ResetLayout();
                    break;

                case "LoadLayout":
                    LoadLayoutFile();
                    break;

                case "SaveLayout":
                    SaveLayoutFile();
                    break;
                case "ViewProperties":
                    ShowProperties();
                    break;
                case "ToolsOptions":
                    ShowOptionsDialog(parameter);
                    break;

                case "Exit":
                    CloseApp();
                    break;

                #endregion View Tab Menu

                #region Help Tab Menu
                case "ToggleQC":
                    ToggleQCView(QCViewTrayToShow.Unchanged);
                    break;

                case "GuidedMethods":
                    ToggleQCView(QCViewTrayToShow.GuidedMethods);
                    break;

                case "HelpAutoPilot":
                    // Each help command builds a path under the application's startup folder; if
                    // the file is missing, an error box shows the full path that was tried.
                    var help = Path.Combine(System.Windows.Forms.Application.StartupPath, "Help\\AutoPilot\\TRIOS_Help_AutoPilot.htm");
                    if (File.Exists(help)) Help.ShowHelp(Instance.MainForm, help);
                    else
                        TAMessageBox.Show(Instance.MainForm, Properties.Resources.HelpFileMissingErrorTitle,
                            Properties.Resources.HelpFileMissingShortDescription, MessageBoxIcon.Error,
                            string.Format(DocumentManagerResources.EuphylliaAppWrap_HandleCmd_,
                                Properties.Resources.HelpFileMissingLongDescription, help));

                    break;

                case "HelpKinetics":
                    help = Path.Combine(System.Windows.Forms.Application.StartupPath,
                        "Help\\DSC 25 250 2500\\Content\\Thermal Common Topics\\Thermal Kinetics\\Thermal Kinetics Models.htm");
                    if (File.Exists(help)) Help.ShowHelp(Instance.MainForm, help);
                    else
                        TAMessageBox.Show(Instance.MainForm, Properties.Resources.HelpFileMissingErrorTitle,
                            Properties.Resources.HelpFileMissingShortDescription, MessageBoxIcon.Error,
                            string.Format(DocumentManagerResources.EuphylliaAppWrap_HandleCmd_,
                                Properties.Resources.HelpFileMissingLongDescription, help));
                    break;

                case "HelpHelp":
                    // HelpInstrumentName is used both as the folder and inside the file name. For
                    // example, a value of X gives Help\X\TRIOS_Help_X.htm.
                    help = Path.Combine(System.Windows.Forms.Application.StartupPath,
                        "Help\\" + HelpInstrumentName + "\\TRIOS_Help_" + HelpInstrumentName + ".htm");
                    if (File.Exists(help)) Help.ShowHelp(Instance.MainForm, help);
                    else
                        TAMessageBox.Show(Instance.MainForm, Properties.Resources.HelpFileMissingErrorTitle,
                            Properties.Resources.HelpFileMissingShortDescription, MessageBoxIcon.Error,
                            string.Format(DocumentManagerResources.EuphylliaAppWrap_HandleCmd_,
                                Properties.Resources.HelpFileMissingLongDescription, help));
                    break;

                case "HelpDmaClamps":
                    help = Path.Combine(System.Windows.Forms.Application.StartupPath,
                        "Help\\" + HelpInstrumentName +
                        "\\Content\\DDMA\\DMA Clamps\\Available_DMA_Clamps.htm");

                    if (File.Exists(help))
                        Help.ShowHelp(Instance.MainForm, help);
                    else
                        TAMessageBox.Show(Instance.MainForm, Properties.Resources.HelpFileMissingErrorTitle,
                            Properties.Resources.HelpFileMissingShortDescription, MessageBoxIcon.Error,
                            string.Format(DocumentManagerResources.EuphylliaAppWrap_HandleCmd_,
                                Properties.Resources.HelpFileMissingLongDescription, help));
                    break;
                #endregion

                #region Control

                case "ControlStart":
                    // SetFocusToRibbon moves the ribbon focus onto the UI thread if needed before
                    // the run starts.
                    SetFocusToRibbon();
                    ControlStart();

                    break;
                case "ControlStartRemote":
                    SetFocusToRibbon();
                    ControlStartRemote();
                    break;


                case "ControlStop":
                    // Called without a null check, so an instrument must be set for this command.
                    Instrument.StopTest(false);
                    break;

                case "UserDefinedVariables":
                    ToggleUserVariablesToolWindow();
                    break;

                case "ViewParameters":
                    ToggleRealTimePanel();
                    break;

                #endregion

                case "AnalysisUserModels":
                    ToggleUserDefineAnalysisModels();
                    break;

                case "FileSetupExpress":
                    // Switching to express mode needs both the view's consent and a Yes from the
                    // user. The lambda supplies the default answer from the registered
                    // default-result provider.
                    if (Instance?.ActiveView is IToggleFileExpressMode toExpress)
                        if (toExpress.CanSetProcedureMode(true))
                        {
                            DialogResult userResponse =
                                TAMessageBox.Show(MainApp.App.MainForm,
                                    Properties.Resources.NotificationErrorTitle,
                                    Properties.Resources.ProcedureSwitchToExpressModeWarning,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk,
                                    () =>
                                    ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                        .Get<ITriosModalDialogDefaultResultProvider>()
                                        .Trios_EuphylliaAppWrap_Menu_PromptFileSetupExpress());
                            if (userResponse == DialogResult.Yes)
                            {
                                toExpress.ToggleFileSetup(true);
                            }
                        }

                    break;

                // Switching to unlimited mode needs only the view's consent; no confirmation is
                // asked.
                case "FileSetupUnlimitied":
                    if (Instance?.ActiveView is IToggleFileExpressMode toUnlimited)
                    {
                        if (toUnlimited.CanSetProcedureMode(false))
                        {
                            toUnlimited.ToggleFileSetup(false);
                        }
                    }

                    break;
                case "ToggleXamlTaf":
                    if (Instance?.ActiveView is ExperimentTab experimentTab)
                    {
                        experimentTab.ToggleXamlTaf();
                    }

                    break;
                default:
                    // Unknown names return false, so HandleCmdMain goes on to the printing helper
                    // and later consumers.
                    handled = false;
                    break;
            }
            return handled;
        }

        /// <summary>
        /// Does nothing unless the ribbon is the SandRibbon control. Called off the UI thread, it
        /// calls itself again through Invoke, which waits until the ribbon's thread has set the
        /// focus.
        /// </summary>
        public void SetFocusToRibbon()
        {
            var ribbon = Ribbon as Divelements.SandRibbon.Ribbon;
            if (ribbon != null)
            {
                if (ribbon.InvokeRequired)
                {
                    SetFocusToRibbonDelegate d = SetFocusToRibbon;
                    ribbon.Invoke(d);
                }
                else
                {
                    ribbon.Focus();
                }
            }
        }
        #endregion


        #endregion

        #endregion

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int ExitWindowsEx(uint uFlags, uint dwReason);

        [DllImport("kernel32.dll")]
        static extern bool AllocConsole();

        #region Members above new commands

        #region Command handlers

        private ResultsDoc _lastRunExperiment;
        private IScriptHandler scriptHandler;
        private KeyedOptionsManager _keyedOptionsManager;

        #endregion

        private RestApiIntegration _restApiIntegration;
        /// <summary>
        /// Volatile, so a value written by one thread is seen by reads on other threads without a
        /// lock.
        /// </summary>
        private volatile bool _pendingRestApiRemoteAccessDeniedDialog;
        private bool _isAutomatedFromClassicAutomation;
        private EventHandler<EndRunActionsCompletedEventArgs> m_onEndRunActionsCompleted;

        private VisualMethodBuilderCtrl _visualMethodBuilderControl;
        private CameraPanel _cameraPanelControl;

        private ResultsManager _resultsManager;
        private WindowManager _windowManager;
        private CalroVex.CommonComponents.UI.ScriptDocumentManager _scriptDocumentManager;
        private DockCntrlBase _userVariablesToolWindow;
        private DockCntrlBase _userModelsToolWindow;

        private string _layoutFileName;

        #region Encryption/Decryption parameters

        private const string PassPhrase = "<PASS_PHRASE>"; // can be any string
        private const string SaltValue = "<SALT_VALUE>"; // can be any string
        private const string HashAlgorithm = "SHA1";
        private const int PasswordIterations = 2; // can be any number
        private const string InitVector = "<INIT_VECTOR_16>"; // must be 16 bytes
        private const int KeySize = 256;

        #endregion

        #region Windows APIs

        [DllImport("advapi32.dll")]
        public static extern bool LogonUser(string pszUsername, string pszDomain, string pszPassword,
            int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        #endregion

        #region Constants

        private const string LayoutDirectoryKey = "LayoutDirectory";
        private const string DataDirectoryKey = "DataDirectory";
        private const string DocDirectoryKey = "DocDirectory";
        private const string UserDirectoryKey = "UserDirectory";
        private const string UserSettingsDirectoryKey = "UserSettingsDirectory";
        private const string Seperator = ", ";
        private readonly CalroVex.CommonComponents.ApplicationSupport.AppNotificationHandler _notifyHandler;

        private ApplicationPreferences _applicationPreferences;
        #endregion

        private const string UserKeyHashKey = "Hash";

        #region IKeyedOptionsApp Implementation
        private List<IOptionItem> _optionList;
        #endregion

        /// <summary>
        /// Private EuphylliaMenuBuilder EuphylliaMenuBuilder object.
        /// </summary>
        private EuphylliaMenuBuilder _menuBuilder;

        private bool _previousRheoGuideFolderState;

        #endregion

        #region IScriptApp Members

        /// <summary>
        /// An explicit interface implementation, reachable only through IRestApiTriJsonExportHost.
        /// It hands the export service the document managers, variables and variable preferences,
        /// plus a callback that runs each action through InvokeForUI.
        /// </summary>
        RestApiTriJsonExportResult IRestApiTriJsonExportHost.ExportTriToJson(string path, bool compressed)
        {
            return TriJsonExportService.ExportPath(
                path,
                compressed,
                DocumentsManager,
                DocumentManager,
                VariablesManager.Instance,
                ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences,
                action => InvokeForUI(action),
                true);
        }

        #endregion


        #region Sample Image Folder ImageDir

        #region Main Menu

        private const string ImageSaveDirectoryValueName = "ImageSaveDirectory";
        private const string ImageSaveFilterIndexValueName = "ImageSaveFilterIndex";
        #endregion

        /// <summary>gets and sets if the system is currently saving information</summary>
        private bool _saving;

        #endregion

        #region IGuardianLicensing Implementation
        private EventHandler m_applicationClosing;
        #endregion
    }
}
