/*
 * Runs process start-up on the UI thread. It installs dialog and REST providers, upgrades stored
 * settings, hooks exception handlers, then builds the Byalah object kept as the Guardian and
 * applies its licence, expiry, unknown-user and password checks. The command line is normalized
 * and parsed, and the options plus any instrument record found by address or serial fill the
 * shared EuphylliaAppWrap.StartupParameters. Later steps read those parameters to decide whether
 * to open files, pass automation commands to a running instance, show the instrument view or ask
 * for a service password. The main form is built and the message loop runs only when an instrument
 * is known; each rejection path returns early.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.DirectoryServices;
using System.Security.Principal;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.Guardian;
using CalroVex.Common.GuardianUI;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.General.ModalDialogSentinel;
using Divelements.SandRibbon;
using CalroVex.Utils.CommandLine;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using Trios.Bqr.ModalDialogDefaultResult;
using AppDefaults = CalroVex.Common.Guardian.AppDefaults;

namespace Trios
{

    /// <summary>
    /// This is the primary euphyllia window.
    /// </summary>
    public partial class EuphylliaMainForm : EuphylliaRibbonForm  //Inherit EuphylliaRibbonForm for new ribbon
    {
        /// <summary>
        /// The entry point must run in a single-threaded apartment, because the Windows Forms
        /// dialogs and the main form it creates need an STA thread.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // The default-result provider and the modal dialog sentinel are reset before any
            // dialog can open, so that every later dialog, including the Guardian prompts below,
            // uses them.
            ModalDialogDefaultResultProviderLocatorSingleton.Instance.Reset(new ModalDialogDefaultResultProvider());
            ModalDialogSentinelSingleton.Sentinel.Reset(CalroVex.Common.General.ModalDialogSentinel.ModalDialogSentinel.Sentinel);
            // Installs the factory that the REST layer calls for each modal command scope; the
            // bool passed through is the caller's force flag.
            CalroVex.CommonComponents.ApplicationSupport.RestApiModalCommandInterop.CreateModalCommandScope = (force) => new Trios.Bqr.RestApi.RestApiModalCommandScope(force);
            CalroVex.CommonComponents.ApplicationSupport.RestApiApplicationSettingsInterop.Provider = new Trios.Bqr.RestApi.TriosApplicationSettingsProvider();

            // This outer try covers everything that follows, so an exception that no inner handler
            // catches is only logged at the end and the process exits without showing a dialog.
            try
            {
            // Hooked first so that any assembly loaded later in start-up can be found through
            // TryResolveAssembly when normal probing fails.
            AppDomain.CurrentDomain.AssemblyResolve += (object _, ResolveEventArgs evt) => CalroVex.Common.AssemblyResolution.Functions.TryResolveAssembly(evt);
            Application.EnableVisualStyles();
            // The NeedsUpdate flag is stored in the settings themselves. After Upgrade brings
            // values over from the previous settings file, the flag is cleared and saved, so the
            // upgrade runs once per new settings location.
            if (Trios.Properties.Settings.Default.NeedsUpdate)
            {
                Trios.Properties.Settings.Default.Upgrade();
                Trios.Properties.Settings.Default.NeedsUpdate = false;
                Trios.Properties.Settings.Default.Save();
            }

            // Runs before the locale is loaded, so that the connection settings the locale may
            // depend on are already in their current form.
            QuadaRio.ConnectionHelper.UpgradeSettingsIfNeeded();

            QuadaRio.ConnectionHelper.LoadLanguageLocale();
            Trace.WriteLine(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + ": App.Main just started.");

            // With exactly one argument, InstInfoOutDated is set true whenever InstDataAccess
            // returns an object; the trace line marks the point where the listener threads exist.
            if (args.Length == 1)
            {
                InstInfoOutDated = QuadaRio.ConnectionHelper.InstDataAccess != null;
                Trace.WriteLine(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + ": Listener threads are created.");
            }

            //  Main window is now reported as "UI Loop" thread.
            // http://connect.microsoft.com/VisualStudio/feedback/details/778625/tfs-shows-main-thread-0-running-when-the-process-is-not-running
            Thread.CurrentThread.Name = "UI";

            // The ThreadException handler and CatchException mode send UI-thread exceptions to
            // UiThreadException instead of the default dialog. SetUnhandledExceptionMode has to be
            // called before any control is created, which is why this comes before the first form.
            Application.ThreadException += new ThreadExceptionEventHandler(UiThreadException);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            // Non-UI-thread exceptions go to CurrentDomainUnhandledException; these can only be
            // reported and cannot be recovered.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomainUnhandledException);

            try
            {
                // Keyed options are read before the Guardian is built, and the licence and expiry
                // flags tested below are read from the same EuphylliaAppWrap instance.
                EuphylliaAppWrap.Instance.GetKeyedOptions();

                // GetSettingsFilePaths returns a tuple: the settings file, its hash file, and the
                // set of Guardian settings files that may be deleted when there is no licence.
                var guardianFilesPath = Byalah.GetSettingsFilePaths();
                var filepath = guardianFilesPath.Item1;
                var hashFilepath = guardianFilesPath.Item2;
                var guardianSettingsFilePaths = guardianFilesPath.Item3;

                // EuphylliaAppWrap.Instance is passed twice as collaborator, and the group, bool,
                // string and signature defaults seed any values the files lack.
                EuphylliaAppWrap.Instance.Guardian = new Byalah(filepath, hashFilepath, AppDefaults.DefaultGroupsSettings.DefaultGroups, AppDefaults.DefaultGroupsSettings.DefaultGlobalBoolSettings, AppDefaults.DefaultGroupsSettings.DefaultGlobalStringSettings, AppDefaults.DefaultGroupsSettings.DefaultSignatureLevels, "TAService", EuphylliaAppWrap.Instance, EuphylliaAppWrap.Instance);

                // Without a Guardian licence, leftover Guardian settings files are deleted. When
                // the licence is expired and Guardian is active, start-up continues only for one
                // specific administrator, found by the loop below.
                if (!EuphylliaAppWrap.Instance.IsGuardianLicensed)
                {
                    Byalah.DeleteSettingsFilesIfNecessary(guardianSettingsFilePaths);
                }
                else if (EuphylliaAppWrap.Instance.IsExpired && EuphylliaAppWrap.Instance.Guardian.Active)
                {
                    // If no group has the administrator id, nobody can be allowed in, so a message
                    // is shown and the process ends.
                    IGuardianGroup administratorGroup = EuphylliaAppWrap.Instance.Guardian.GroupManager.Groups.FirstOrDefault(x => x.Id == AppDefaults.DefaultGroupId.Administrator);

                    if (administratorGroup == null)
                    {
                        var main = new EuphylliaMainForm(); //Needed in order for thread exception to be not null for UI thread exception handling in mainAppForm constructor
                        TAMessageBox.Show(main, Trios.Properties.Resources.UnauthorizedUser, Trios.Properties.Resources.NoAdminUsersIsNonWindowsGroup, MessageBoxIcon.Asterisk);
                        return;
                    }

                    IGuardianUser unauthorizedAdmin = null;
                    string userGr = "";
                    // Each administrator name is split into domain and name and turned into a
                    // WinNT group path. The first user whose DirectoryEntry.Exists call throws is
                    // taken as the single admin allowed to run, and the loop stops there.
                    foreach (var user in administratorGroup.Users)
                    {
                        UserDomainFromString(user.Name, out _name, out _domain);
                        userGr = string.Format("WinNT://{0}/{1},group", _domain, _name);
                        try
                        {
                            bool exists = DirectoryEntry.Exists(userGr);
                        }
                        catch
                        {
                            unauthorizedAdmin = user;
                            break;
                        }
                    }

                    // When no lookup threw, no admin qualifies and start-up ends with the same
                    // message as an empty admin group.
                    if (unauthorizedAdmin == null)
                    {

                        var main = new EuphylliaMainForm();//Needed in order for thread exception to be not null for UI thread exception handling in mainAppForm constructor
                        TAMessageBox.Show(main, Trios.Properties.Resources.UnauthorizedUser, Trios.Properties.Resources.NoAdminUsersIsNonWindowsGroup, MessageBoxIcon.Asterisk);
                        return;
                    }

                    // Only the admin picked above may continue. Any other current user sees a
                    // message naming that admin, and the process exits.
                    if (EuphylliaAppWrap.Instance.Guardian.CurrentUser.Name != unauthorizedAdmin.Name)
                    {
                        var main = new EuphylliaMainForm();//Needed in order for thread exception to be not null for UI thread exception handling in mainAppForm constructor
                        TAMessageBox.Show(main, Trios.Properties.Resources.UnauthorizedUser,
                            string.Format(Trios.Properties.Resources.OnlyAdminToAccess,
                                unauthorizedAdmin.Name),
                            MessageBoxIcon.Asterisk);
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // ok for this to happen, this happens when there's no settings file
            }

            // A per-user versioning extension other than the default "V" is moved into the global
            // Guardian string settings. The user value is reset to "V" and then deleted, so the
            // move happens at most once.
            string fileVersioningExtenstion = (string)CalroVex.Utils.MainApp.App.Prefs.GetUserSetting("Settings", "FileVersioningExt", "V");
            if (fileVersioningExtenstion != "V")
            {
                //Move the settings file versioning to global string settings
                EuphylliaAppWrap.Instance.Guardian.GlobalStringSettings.ModifySetting(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.FileVersioningExtenstionStringSettingGuid, fileVersioningExtenstion);
                //Delete the user setting since we have modified the global setting
                CalroVex.Utils.MainApp.App.Prefs.SetUserSetting("Settings", "FileVersioningExt", "V");
                CalroVex.Utils.MainApp.App.Prefs.DeleteUserValue("Settings", "FileVersioningExt");
            }

            // An active Guardian that resolved the current user as "unknown" (compared
            // case-insensitively) ends start-up. A failed-login notification is logged, and an
            // error dialog shows the lowercased Windows account name, or "unknown" when no
            // identity is returned.
            if (EuphylliaAppWrap.Instance.Guardian.Active && EuphylliaAppWrap.Instance.Guardian.CurrentUser.Name.ToLower() == "unknown")
            {
                _unknownGuardianUserNotShown = false;
                string name = "unknown";
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                if (identity != null)
                {
                    name = identity.Name.ToLower();
                }
                MainAppNotify.NotifyNoDialog(NotificationLevel.High, 10609, string.Format(CalroVex.Common.GuardianUI.Properties.Resources.GuardianUnseccessfulLoginAttempt, identity.Name), null, false);
                var main = new EuphylliaMainForm();//Needed in order for thread exception to be not null for UI thread exception handling in mainAppForm constructor
                TAMessageBox.Show(main, Trios.Properties.Resources.GuardianValidationErrorDialogTitle, Trios.Properties.Resources.GuardianValidationErrorDialogText + name, MessageBoxIcon.Error);

                return;
            }

            // The user-level checks apply only when Guardian is active and the start-up user level
            // is neither Master nor ApplicationEngineer; those two levels go through the service
            // password check later.
            if (EuphylliaAppWrap.Instance.Guardian.Active
                    && ((EuphylliaAppWrap.StartupParameters.UserLevel != UserLevels.Master.ToString())
                        && (EuphylliaAppWrap.StartupParameters.UserLevel != UserLevels.ApplicationEngineer.ToString())))
            {
                if (EuphylliaAppWrap.Instance.Guardian.CurrentUser.IsEnabled(SettingConstants.ForcePasswordOnConnectGuid))
                {
                    // The named mutex lets only one running instance show the Guardian password
                    // prompt at a time. A second instance waits up to 5 seconds and then exits
                    // quietly rather than stacking a second prompt.
                    using (var guardianLoginMutex = new Mutex(false, "CalroVex TRIOS Guardian Password Mutex"))
                    {
                        try
                        {
                            if (!guardianLoginMutex.WaitOne(TimeSpan.FromSeconds(5), false))
                            {
                                MainAppNotify.NotifyNoDialogDebug("Mutex timeout waiting for another instances guardian password box... killing instance", null, false);
                                return;
                            }
                        }
                        catch (Exception)
                        {
                            MainAppNotify.NotifyNoDialogDebug("SAW EXCEPTION in waiting for Guardian Login mutex", null, false);
                            return;
                        }

                        // This try is entered only after WaitOne has succeeded, so the finally
                        // block never releases a mutex that this process does not hold.
                        try
                        {
                            GuardianPasswordForm login = new GuardianPasswordForm(EuphylliaAppWrap.Instance.Guardian);
                            login.StartPosition = FormStartPosition.CenterScreen;
                            var result = login.ShowDialog();

                            // Cancel ends start-up quietly. Abort also ends it, but first logs an
                            // unsuccessful login for the Windows account. Any other result lets
                            // start-up continue.
                            if (result == DialogResult.Cancel)
                            {
                                MainAppNotify.NotifyNoDialogDebug("TRIOS Closing due to cancelling the guardian password dialog when guardian was enabled.", null, false);
                                return;
                            }
                            else if (result == DialogResult.Abort)
                            {
                                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                                MainAppNotify.NotifyNoDialog(NotificationLevel.High, 10609, string.Format(CalroVex.Common.GuardianUI.Properties.Resources.GuardianUnseccessfulLoginAttempt, identity.Name), null, false);
                                return;
                            }
                        }
                        finally
                        {
                            guardianLoginMutex.ReleaseMutex();
                        }
                    }
                }

                // Group names are joined with ", "; for groups Operators and Reviewers the text is
                // "Operators, Reviewers". The same text is reused in the warning sent when the
                // user belongs to more than one group.
                string guardianLoggedInNotificationGroupNameText = string.Join(", ",
                    App.Guardian.CurrentUser.AssociatedGroups.Select(level => level.Name));

                MainAppNotify.NotifyNoDialog(NotificationLevel.Low, 10610, string.Format(Trios.Properties.Resources.GuardianUserLoggedIn, App.Guardian.CurrentUser.Name, guardianLoggedInNotificationGroupNameText), null, false);

                if (App.Guardian.CurrentUser.AssociatedGroups.Count > 1)
                    MainAppNotify.NotifyNoDialog(NotificationLevel.High, 10708, string.Format(Trios.Properties.Resources.GuardianUserExistsAtMultipleLevels, guardianLoggedInNotificationGroupNameText), null, false);
            }

            // From here on, the parsed options and any instrument record found by address or
            // serial decide how start-up proceeds.
            QuadaRio.INSTRUMENT_DATA instInfo = null;
            TRIOSCommandLineOptions options = new TRIOSCommandLineOptions();
            EuphylliaAppWrap.StartupParameters = new StartupParameters();

            var hasAddedLibraryPath = false;
            // Registers the common application data folder with the library. hasAddedLibraryPath
            // is passed by ref so that the call can report whether it added the path.
            iJeffHelper.AddPathToTRIOSLibrary(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Contoso\TRIOS\Data"), ref hasAddedLibraryPath, null, true);

            bool bOk = false;
            int optionsCount = args.Length;
            if (optionsCount > 0)
            {
                EuphylliaAppWrap.StartupParameters.HasCommandlineArgument = true;
                for (int idx = 0; idx < optionsCount; ++idx)
                {
                    // Each argument written with slashes is lowercased and turned into double-dash
                    // form: "/Serial" becomes "--serial". Other arguments are lowercased too,
                    // except the value that follows --serial or --type, so "/Serial ABC12" keeps
                    // "ABC12" as typed.
                    if (args[idx].Contains("/"))
                        args[idx] = args[idx].ToLower().Replace("/", "--");
                    else if ((idx < 1) || ((args[idx - 1] != "--serial") && (args[idx - 1] != "--type")))
                    {
                        args[idx] = args[idx].ToLower();
                    }
                }

                // A short form of exactly three arguments, "--<serial> --hideconnform true", is
                // rewritten into the long form. For example "--abc12" gives the array "--serial",
                // "abc12", "--hideconnform", "true", and the count rises to 4.
                if ((optionsCount == 3) &&
                    args[0].StartsWith("--") &&
                    (args[1] == "--hideconnform") &&
                    (args[2] == "true"))
                {
                    args[0] = args[0].Replace("--", "");
                    string[] newItems = new string[optionsCount + 1];
                    Array.Copy(args, 0, newItems, 1, optionsCount);
                    args = newItems;
                    optionsCount++;
                    args[0] = "--serial";
                }

                // The parser writes its error text through tw into a fixed 4086-byte in-memory
                // buffer instead of the console; on a failed parse the writer and stream are
                // flushed so that the text reaches the buffer.
                var errorMessage = new byte[4086];
                using (var ms = new MemoryStream(errorMessage))
                using (TextWriter tw = new StreamWriter(ms))
                {
                    var commandLineParser = new CommandLineParser(new CommandLineParserSettings(tw));
                    if (!commandLineParser.ParseArguments(args.ToArray(), options))
                    {
                        tw.Flush();
                        ms.Flush();
                    }

                    // These two flags are true only for the text "true" in any case; any other
                    // value, including "yes", leaves them false.
                    StartupParameters.ForceHideConnectionForm = options.HideConnectionForm.Equals("true", StringComparison.OrdinalIgnoreCase);
                    StartupParameters.QCMode = options.QCMode.Equals("true", StringComparison.OrdinalIgnoreCase);

                    // Online with an IP address given: the instrument is verified at that address.
                    // On success the record's model and serial replace the typed options and the
                    // access arguments are set; otherwise instInfo is cleared, so the serial
                    // lookup below can still run.
                    if (!options.Offline.Equals("true", StringComparison.OrdinalIgnoreCase) && !String.IsNullOrEmpty(options.IPAddress))
                    {
                        bool connectionFailed = false;
                        instInfo = QuadaRio.ConnectionHelper.VerifyInstrumentInfoByIp(options.IPAddress, options.InstrumentSerial, out connectionFailed);
                        if (instInfo != null && !connectionFailed)
                        {
                            options.InstrumentType = instInfo.sModel;
                            options.InstrumentSerial = instInfo.sInstSerial;
                            StartupParametersBase.SetAccessArgs(new CalroVex.XmlRpc.INST_ACCESS(QuadaRio.ConnectionHelper.GetInstAccess(instInfo)));
                            StartupParameters.InstInfoVerified = true;
                            InstInfoOutDated = false;
                        }
                        else
                        {
                            instInfo = null;
                        }
                    }
                }

                // Falls back to a lookup by serial number only when the instrument is online, has
                // not been verified by IP, and has a serial number.
                if (!options.Offline.Equals("true", StringComparison.OrdinalIgnoreCase)
                    && !StartupParameters.InstInfoVerified
                    && !String.IsNullOrEmpty(options.InstrumentSerial))
                {
                    instInfo = QuadaRio.ConnectionHelper.GetInstrumentInfoBySerialNumber(options.InstrumentSerial, out bool isDeviceRegistered, false);
                    if (instInfo != null)
                    {
                        options.InstrumentType = instInfo.sModel;
                        StartupParametersBase.SetAccessArgs(new CalroVex.XmlRpc.INST_ACCESS(QuadaRio.ConnectionHelper.GetInstAccess(instInfo)));
                        // For models that begin with "NG" the record's port is appended to the
                        // address; port 8080, for example, gives "<address>:8080". Other models
                        // keep the bare address.
                        options.IPAddress = EuphylliaAppWrap.StartupParameters.InstDotIP + (instInfo.sModel.StartsWith("NG") ? string.Format(":{0}", instInfo.PortNumber) : string.Empty);
                        InstInfoOutDated = isDeviceRegistered;
                    }
                    InstInfoOutDated = isDeviceRegistered;
                    // The instrument counts as verified only when a record was found and the
                    // isDeviceRegistered flag came back false.
                    StartupParameters.InstInfoVerified = (instInfo != null) && !isDeviceRegistered;
                }

                // bOk set to true means this process has nothing left to do. That is the case when
                // the listed files were handed off, or when automation commands reached an already
                // running instance. Undelivered commands are kept in AutomationCommands for this
                // instance to run.
                bOk = EuphylliaHelpers.OpenFileList(options.FilesToOpen);
                if (!bOk && options.EnableAutomation)
                {
                    string cmdLineText = options.AutomationCommands;
                    if (EuphylliaHelpers.SendMessageToRunningTrios(String.Concat(AUTOMATIONFLAG, cmdLineText), true))
                        bOk = true;
                    else
                        AutomationCommands = cmdLineText;
                }
            }

            // If reading Prefs throws or returns null, bOk is set to true and start-up ends
            // without showing a connection form.
            CalroVex.Utils.IPreferences Prefs = null;
            if (!bOk)
            {
                try
                {
                    Prefs = EuphylliaAppWrap.Instance.Prefs;
                }
                catch (Exception)
                {
                    // ok for this to happen, this happens when there's no settings file
                }
                if (Prefs == null)
                    bOk = true;
            }
            //We are not opening files, and we are showing the default connection form.
            if (!bOk)
            {
                // An empty language option falls back to the current UI culture name, so the
                // options copied below always carry a language.
                if (string.IsNullOrEmpty(options.Lan))
                    options.Lan = Thread.CurrentThread.CurrentUICulture.Name;

                // Options are copied into the start-up parameters unless the instrument is both
                // verified and current, in which case the values already set from the instrument
                // record are kept.
                if (!(StartupParameters.InstInfoVerified) || InstInfoOutDated)
                    EuphylliaAppWrap.StartupParameters.SetArgumentsFromCommandLineOptions(options);

                if (!String.IsNullOrEmpty(options.Offline) && (options.Offline.ToLower() == "true"))
                {
                    // In offline mode the serial is made from the instrument type, so type "DSC"
                    // gives "Offline-DSC", and the address becomes "localhost".
                    options.InstrumentSerial = string.Format("Offline-{0}", options.InstrumentType); //Do not set it default for normal cases because TRIOS expects to see instrument has been connected first.
                    EuphylliaAppWrap.StartupParameters.InstDotIP = "localhost";
                }
                
                if (EuphylliaAppWrap.StartupParameters.FilesToLoadCount > 0)
                {
                    GetInstrumentTypeFromFirstFileToLoad();
                }

                // The instrument is known up front only when a command-line argument was given and
                // the type is not "Undefined", and either an address exists or the mode is
                // offline.
                bool bInstKnown = EuphylliaAppWrap.StartupParameters.HasCommandlineArgument && ((!String.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.InstDotIP)
                                                                                               && EuphylliaAppWrap.StartupParameters.InstrumentType != "Undefined")
                                                                                               || (EuphylliaAppWrap.StartupParameters.Offline && EuphylliaAppWrap.StartupParameters.InstrumentType != "Undefined"));
                var showForm = ShouldDisplayInstrumentView();
                string strMasterLevel;
                // The connection block runs only online, and only when the instrument view will be
                // shown, no argument was given, or the type is still "Undefined". Expanded,
                // !(!showForm && HasArg) is showForm || !HasArg.
                if (!EuphylliaAppWrap.StartupParameters.Offline && (!(!showForm && EuphylliaAppWrap.StartupParameters.HasCommandlineArgument) || EuphylliaAppWrap.StartupParameters.InstrumentType == "Undefined"))
                {
                    //Attempt to connect to our instrument and see if we succeed
                    if (!EuphylliaAppWrap.StartupParameters.HasCommandlineArgument || String.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.InstDotIP))
                    {    //We were not given an IP address, so try to use last one or from registry. Either way, these values will get overwritten
                        // These values are defaults that GetLastAccessedParams may overwrite
                        // through ref: Engineer level, master "False", and empty serial, type and
                        // version.
                        strMasterLevel = UserLevels.Engineer.ToString();
                        string strMaster = false.ToString();   //user will be demoted to normal user at connection check
                        string strInstSerialNo = "";
                        string strInstrumentType = "";
                        string strInstVersion = "";

                        EuphylliaAppWrap.StartupParameters.InstDotIP = GetLastAccessedParams(ref strMasterLevel, ref strMaster, ref strInstSerialNo, ref strInstrumentType, ref strInstVersion);

                        EuphylliaAppWrap.StartupParameters.UserLevel = strMasterLevel;
                        EuphylliaAppWrap.StartupParameters.BeMaster = strMaster.Equals("true", StringComparison.CurrentCultureIgnoreCase);
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = strInstSerialNo;
                        EuphylliaAppWrap.StartupParameters.InstrumentType = strInstrumentType;
                        EuphylliaAppWrap.StartupParameters.InstVersion = strInstVersion;

                        //Overwrite IP if we have a serial number. Do not show first. Or not have an IP
                        Trace.WriteLine(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + ": Before verify by IP:PortNo.");
                        bool devRegistered = true;

                        // Verification by IP is skipped when the instrument view will be shown,
                        // since the user then chooses the instrument there.
                        if (!showForm)
                        {
                            instInfo = QuadaRio.ConnectionHelper.VerifyInstrumentInfoByIp(EuphylliaAppWrap.StartupParameters.InstDotIP, strInstSerialNo, out devRegistered);
                            Trace.WriteLine(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + ": After verify by IP:PortNo.");
                        }
                        else
                            instInfo = null;

                        // A record found by IP with the out flag false counts as verified and
                        // current. Otherwise, without the view, the last serial number is tried
                        // and its registered flag decides InstInfoOutDated.
                        if (instInfo != null && !devRegistered)
                        {
                            StartupParameters.InstInfoVerified = true;
                            InstInfoOutDated = false;
                        }
                        else if (!showForm)
                        {
                            instInfo = QuadaRio.ConnectionHelper.GetInstrumentInfoBySerialNumber(strInstSerialNo, out devRegistered, false);
                            InstInfoOutDated = devRegistered;
                        }

                        if (instInfo != null)
                        {
                            StartupParametersBase.SetAccessArgs(new CalroVex.XmlRpc.INST_ACCESS(QuadaRio.ConnectionHelper.GetInstAccess(instInfo)));
                        }

                        StartupParameters.InstInfoVerified = !InstInfoOutDated;
                    }

                    // When files are to be loaded the instrument is treated as known, so that the
                    // window matches the files, and no address parsing or view is needed.
                    if (EuphylliaAppWrap.StartupParameters.FilesToLoadCount > 0)
                    {
                        bInstKnown = true; //to make sure we pick the right compound window for files
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.InstDotIP))
                        {
                            int prtIndex = EuphylliaAppWrap.StartupParameters.InstDotIP.IndexOf(":");
                            if (prtIndex > 0)
                            {
                                int prtNum;
                                if (!int.TryParse(EuphylliaAppWrap.StartupParameters.InstDotIP.Substring(prtIndex + 1), out prtNum))
                                {
                                    if (EuphylliaAppWrap.StartupParameters.Offline)
                                    {
                                        EuphylliaAppWrap.StartupParameters.InstDotIP = EuphylliaAppWrap.StartupParameters.InstDotIP.Substring(0, prtIndex);
                                        EuphylliaAppWrap.StartupParameters.InstPortNo = 8080;
                                    }
                                }
                                // NG elsafen need an explicit port, so a 0 port stops
                                // startup.
                                if ((prtNum == 0) && QuadaRio.ConnectionHelper.IsNgThermal(EuphylliaAppWrap.StartupParameters.InstrumentType))
                                {
                                    QuadaRio.ConnectionHelper.StopListeningThreads();
                                    TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Properties.Resources.MissingInstrumentPortNumberTitle, Properties.Resources.MissingInstrumentPortNumber, MessageBoxIcon.Error);
                                    return;
                                }
                                EuphylliaAppWrap.StartupParameters.InstPortNo = prtNum;
                                EuphylliaAppWrap.StartupParameters.InstDotIP = EuphylliaAppWrap.StartupParameters.InstDotIP.Substring(0, prtIndex);
                            }
                        }
                        EuphylliaAppWrap.StartupParameters.Language = Thread.CurrentThread.CurrentUICulture.Name;

                        // showForm is evaluated again because the parameters may have changed
                        // above. An empty serial coming back from the instrument view marks the
                        // instrument as unknown, and start-up then ends below.
                        showForm = ShouldDisplayInstrumentView();
                        if (showForm)
                        { //ignore the dialog for empty args
                            Trace.WriteLine(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + ": Before show connection dialog.");
                            QuadaRio.INST_ACCESS instAccess = QuadaRio.ConnectionHelper.ShowInstrumentView(EuphylliaAppWrap.StartupParameters.InstSerialNo, string.Empty, EuphylliaAppWrap.Instance.AutoPilotSettings.AutoPilotKeyEnabled);
                            if (!String.IsNullOrEmpty(instAccess.instSerialNo))
                            {
                                StartupParametersBase.SetAccessArgs(new CalroVex.XmlRpc.INST_ACCESS(instAccess));
                                bInstKnown = true;
                            }
                            else
                                bInstKnown = false;
                        }
                        else
                        {
                            // Without the view, the language from the parameters is applied to
                            // this thread and as the default for new threads, but only when it
                            // differs from the application's current culture.
                            if (System.Windows.Forms.Application.CurrentCulture.Name != EuphylliaAppWrap.StartupParameters.Language)
                            {
                                var culture = System.Globalization.CultureInfo.CreateSpecificCulture(EuphylliaAppWrap.StartupParameters.Language);
                                System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;
                                Thread.CurrentThread.CurrentUICulture = culture;
                            }
                            bInstKnown = true;
                        }
                        if (bInstKnown)
                        {
                            // For types that begin with "NG" the instrument version and cabinet
                            // serial number come from the record, which is looked up by serial
                            // number if none has been found yet.
                            if (EuphylliaAppWrap.StartupParameters.InstrumentType.StartsWith("NG"))
                            {
                                if (instInfo == null)
                                    instInfo = QuadaRio.ConnectionHelper.GetInstrumentInfoBySerialNumber(EuphylliaAppWrap.StartupParameters.InstSerialNo, out bool isDeviceRegistered, false);
                                if (instInfo != null)
                                {
                                    EuphylliaAppWrap.StartupParameters.InstVersion = instInfo.InstrumentVersion;
                                    EuphylliaAppWrap.StartupParameters.CabinetSerialNumber = instInfo.CabinetSerialNumber;
                                }
                            }
                        }
                    }
                }

                // Master and ApplicationEngineer levels need the service password when Guardian is
                // active. Any result other than OK marks the instrument unknown, logs a failed
                // login and tells the user the application will close. Service mode is entered
                // only if the password step passes or Guardian is inactive.
                if ((EuphylliaAppWrap.StartupParameters.UserLevel == UserLevels.Master.ToString() || EuphylliaAppWrap.StartupParameters.UserLevel == UserLevels.ApplicationEngineer.ToString())
                    & bInstKnown)
                {
                    if (EuphylliaAppWrap.Instance.Guardian.Active)
                    {
                        GuardianPasswordForm dlgP = new GuardianPasswordForm("Service Engineer", "TAService");
                        if (dlgP.ShowDialog() != DialogResult.OK)
                        {
                            bInstKnown = false;
                            
                            WindowsIdentity identity = WindowsIdentity.GetCurrent();
                            MainAppNotify.NotifyNoDialog(NotificationLevel.High, 10609, string.Format(CalroVex.Common.GuardianUI.Properties.Resources.GuardianUnseccessfulLoginAttempt, identity.Name + " " + Properties.Resources.DueToInvalidServicePassword), null, false);
                            TAMessageBox.Show("Incorrect Password! Please Contact your Contoso Service representative. Closing the application.", "Contoso TRIOS", MessageBoxIcon.Asterisk, "");
                        }
                    }

                    if (bInstKnown)
                        EuphylliaAppWrap.Instance.Guardian.EnterServiceMode("TAService");
                }

                // Every path that leaves the instrument unknown ends here, after stopping the
                // listening threads started earlier.
                if (!bInstKnown)
                {
                    QuadaRio.ConnectionHelper.StopListeningThreads();
                    return;
                }
                //overide offline if anything meaningful in the ip address
                EuphylliaAppWrap.StartupParameters.Offline = String.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.InstDotIP) ||
                EuphylliaAppWrap.StartupParameters.InstDotIP.StartsWith("localhost");

                //Admin or not??
                string strUserLevel = (string)EuphylliaAppWrap.Instance.Prefs.GetUserSetting("UserLevelM");
                // A stored UserLevelM preference replaces the level chosen so far; it is
                // descrambled and parsed below.
                if (!string.IsNullOrEmpty(strUserLevel))
                {
                    try
                    {
                        EuphylliaAppWrap.StartupParameters.UserLevel = strUserLevel;
                    }
                    catch { }
                }

                // Each suppression flag is true only when the setting exists and its int value is
                // nonzero.
                PerformanceTester.SuppressSpreadsheet = EuphylliaAppWrap.Instance.Prefs.GetUserSetting("SuppressSpreadsheet") != null &&
                                                        (int)EuphylliaAppWrap.Instance.Prefs.GetUserSetting("SuppressSpreadsheet") != 0;
                PerformanceTester.SuppressGraph = EuphylliaAppWrap.Instance.Prefs.GetUserSetting("SuppressGraph") != null &&
                                                  (int)EuphylliaAppWrap.Instance.Prefs.GetUserSetting("SuppressGraph") != 0;
                if (bInstKnown)
                {
                    string strEngineerMode = Convert.ToString(EuphylliaAppWrap.StartupParameters.BeMaster);
                    // BeMaster is turned into text and compared with "true", and only a match
                    // switches on the master override.
                    if (!string.IsNullOrEmpty(strEngineerMode) && strEngineerMode.ToLower() == "true")
                    {
                        EuphylliaAppWrap.Instance.OverrideIsMaster = true;
                        EuphylliaAppWrap.Instance.IsMaster = true;
                    }
                    if (!string.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.UserLevel))
                    {
                        EuphylliaAppWrap.Instance.OverrideUserLevel = true;
                        // The stored level is descrambled and then parsed case-insensitively into
                        // UserLevels, so both scrambled and plain forms end up as an enum value.
                        var deScrambled = EuphylliaAppWrap.StartupParameters != null ? UserLevelsScrambler.DeScramble(EuphylliaAppWrap.StartupParameters.UserLevel) : UserLevels.Engineer.ToString();
                        EuphylliaAppWrap.Instance.UserLevel = (UserLevels)Enum.Parse(typeof(UserLevels), deScrambled, true);
                    }

                    if (bInstKnown)
                    {
                        SetActiproText();

                        var form1 = new EuphylliaMainForm();
                        try
                        {
                            // A missing address while online, or a missing instrument type, throws
                            // InvalidEnumArgumentException. The handler below shows the message
                            // and ends the process before the loop starts.
                            if ((String.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.InstDotIP) && !EuphylliaAppWrap.StartupParameters.Offline)
                                || String.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.InstrumentType))
                                throw new InvalidEnumArgumentException("Invalid instrument serial number, IP address, or unsupport instrument type.");

                            // The icon is set only when the file for this access type exists, so a
                            // missing logo leaves the default icon.
                            string logoFile = QuadaRio.ConnectionHelper.GetIconLocation(EuphylliaAppWrap.StartupParameters.AccessArgs.type);
                            if (File.Exists(logoFile))
                                form1.Icon = new Icon(logoFile);

                            Image theImage = QuadaRio.ConnectionHelper.GetInstrumentImage(EuphylliaAppWrap.StartupParameters.AccessArgs.type, EuphylliaAppWrap.StartupParameters.AccessArgs.nAccy);
                            if (theImage != null)
                            {
                                // The instrument image is shrunk to 64 by 64 pixels, and the
                                // colour of its top-left pixel is made transparent before it is
                                // put on the explorer button.
                                theImage = theImage.GetThumbnailImage(64, 64, new Image.GetThumbnailImageAbort(ThumbnailCallback), IntPtr.Zero);
                                ((Bitmap)theImage).MakeTransparent(((Bitmap)theImage).GetPixel(0, 0));
                                form1.buttonExplorer.Image = theImage;
                            }
                            form1.explorerChunk.Text = EuphylliaAppWrap.StartupParameters.Offline ? Properties.Resources.OfflineText : Properties.Resources.OnlineText;

                            Trace.WriteLine(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + ": Before Application.Run is called.");
                            // Run blocks until the main form closes. The listening threads are
                            // then stopped and the connection time is reset to DateTime.MinValue.
                            Application.Run(form1);
                            QuadaRio.ConnectionHelper.StopListeningThreads();
                            EuphylliaAppWrap.StartupParameters.Connected = DateTime.MinValue;
                        }
                        catch (InvalidEnumArgumentException invalidEvent)
                        {
                            QuadaRio.ConnectionHelper.StopListeningThreads();
                            CalroVex.Utils.TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, "Application Error", String.Format("{0} The application is now ended.", invalidEvent.Message), MessageBoxIcon.Error);
                            return;
                        }
                        catch (Exception exception)
                        {
                            // Other exceptions from the run are reported as application-critical.
                            // The exception text is lowercased and the word "unhandled" is removed
                            // from it.
                            EuphylliaAppWrap.Instance?.NotifyNoDialog(NotificationLevel.ApplicationCritical, 10000, Properties.Resources.NotifyUnhandledException + exception.ToString().ToLower().Replace("unhandled", ""), exception, false);
                        }
                    }
                }
            }
            }
            catch (Exception exception)
            {
                // Exceptions that escape everything above are only written to the debug
                // notification log before Main returns.
                MainAppNotify.NotifyNoDialogDebug("EXCEPTION THROWN IN TRIOS MAIN APP::::: " + exception.ToString(), null, false);
            }
        }

    } //EuphylliaMainForm
}
