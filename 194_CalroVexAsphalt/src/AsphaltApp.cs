/*
 * Acts as the single application object for an asphalt-testing front end built on a shared
 * instrument framework: it owns preferences, notifications, limits, XAML control support and the
 * connected instrument, and exposes them through the many interfaces it implements. Startup runs
 * in stages. Initialize loads scalars and variables, parses the command line into the static
 * StartupParameters, then sets up the Guardian access-control object, which may show a password
 * dialog. PromptForInstrumentIfRequired picks a connection from the command line, the last-access
 * file or an interactive instrument view. InitializeNonUserInterfaceObjects then creates the
 * instrument and its geometries. Keyed-option licensing is read from key files and cached as an
 * encrypted per-user "Hash" setting; UseKeyCache and _currentKey are shared between the licensing
 * members.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Flee.PublicTypes;
using Microsoft.Win32;
using CalroVex.Asphalt.Properties;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.PdfPrinting;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Guardian;
using CalroVex.Common.GuardianUI;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.Utils.CommandLine;
using Trios.Dialogs;
using AppDefaults = CalroVex.Common.Guardian.AppDefaults;

namespace CalroVex.Asphalt;

/// <summary>
/// Only one instance exists, because the constructor is private and the static ApplicationInstance
/// field creates it; every caller goes through Instance or MainApp.App, which the constructor
/// assigns to this object.
/// </summary>
public class AsphaltApp : IMainApp, IVariablesApp, IHasInstrument, IAppInstruments, INotifyable2, IGeometryApp, IXAMLSupportApp, ICmdConsumer, IKeyedOptionsApp, IGuardianUserResolver, INotifyPropertyChanged, IGuardianLicensing
{
    /// <summary>
    /// Signature used to marshal run-state changes onto the UI thread through BeginInvokeForUI,
    /// which needs a concrete delegate type rather than a method group.
    /// </summary>
    private delegate void RunStateChanged(RunState oldRunState, RunState newRunState);

    public const string AppDirectoryName = "FastTrack\\";

    /// <summary>
    /// CheckSupportedInstrumentType accepts only these three members; any other parsed member is
    /// reported as not supported.
    /// </summary>
    private static readonly InstrumentType[] SupportedInstrumentTypes = new InstrumentType[3]
    {
        InstrumentType.HR10,
        InstrumentType.HR20,
        InstrumentType.HR30
    };

    /// <summary>
    /// The static initializer runs the private constructor on first use of the type, so
    /// MainApp.App, the preferences and the keying helpers all exist before any static member is
    /// read.
    /// </summary>
    private static readonly AsphaltApp ApplicationInstance = new AsphaltApp();

    private readonly Trios.AppXamlControls _xamlSupporter = new Trios.AppXamlControls();

    private readonly IPreferences _preferences;

    private readonly AppNotificationHandler _notificationHandler;

    private readonly AsphaltLimits _limits;

    /// <summary>
    /// Created lazily by GetOfflineInstrument and holds at most one instrument per InstrumentType,
    /// so repeated requests for the same type return the same object.
    /// </summary>
    private List<IInstrument> _offlineInstruments;

    /// <summary>
    /// Stays null until InitializeUserInterfaceComponents runs, so IdleScheduler returns null
    /// before that call.
    /// </summary>
    private Scheduler _idleScheduler;

    private readonly KeyingHelper _keyingHelper;

    private KeyedOptionsManager _keyedOptionsManager;

    /// <summary>
    /// Written only by IsGuardianLicensed, and only ever set to true.
    /// </summary>
    private bool _isGuardianLicensed;

    /// <summary>
    /// Keyed-options bitmask that GetKeyedOptions returns while UseKeyCache is true; it is filled
    /// the first time GetKeyedOptions reads the cache or the key files.
    /// </summary>
    private long _currentKey;

    /// <summary>
    /// No shown code assigns this field, so CurrentUserName falls through to the Windows identity.
    /// </summary>
    private string _currentUserName = "";

    /// <summary>
    /// Lowercased names of the Windows groups of the current identity, filled on first use by
    /// IsCurrentUserInGroup or UsersLinkedToCurrentUser and never cleared, so group changes made
    /// while the process runs are not seen.
    /// </summary>
    private List<string> windowsGroups = new List<string>();

    private AsphaltApp()
    {
        MainApp.App = this;
        _notificationHandler = new AppNotificationHandler(new NovaPDFHelper(this))
        {
            OutOfMemoryMessage = "FastTrack has run out of memory - please close FastTrack and restart.",
            ApplicationName = "FastTrack"
        };
        _limits = new AsphaltLimits(this);
        // Machine-wide and per-user data folders handed to Preferences together with the registry
        // path; GetApplicationDataPath(ApplicationDataScope.Machine, "Keys") later resolves the
        // key-file folder from them.
        string commonDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CalroVex\\TRIOS";
        string userDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\CalroVex\\TRIOS";
        _preferences = new CalroVex.Utils.Preferences("software\\CalroVex\\FastTrack\\1.0", userDataPath, commonDataPath);
        // Must come after _preferences is assigned, because Prefs simply returns that field and
        // both keying helpers read it.
        _keyingHelper = new KeyingHelper(Prefs);
        _keyedOptionsManager = new KeyedOptionsManager(Prefs.GetApplicationDataPath(ApplicationDataScope.Machine, "Keys"));
    }

    public event EventHandler UnitDisplayNamesChanged;

    /// <summary>
    /// The add and remove accessors are empty, so subscribing has no effect and no handler attached
    /// here is ever called.
    /// </summary>
    public event EventHandler ApplicationClosing
    {
        add
        {
        }
        remove
        {
        }
    }

    public static AsphaltApp Instance => ApplicationInstance;

    public static StartupParameters StartupParameters { get; set; }

    public Form MainForm { get; private set; }

    public MainAsphaltForm MainAsphaltForm { get; set; }

    public bool IsShuttingDown { get; set; }

    public bool InBatchAnalysis { get; set; }

    public IVariablesHandler VariablesHandler => AsphaltVariableSupport.Instance.VariablesHandler;

    public IInstrument Instrument { get; private set; }

    public StartupParametersBase StartupParametersBase => StartupParameters;

    public IGeometryManager GeometryManager => (Instrument as IInstrumentGeometry)?.GeometryManager;

    /// <summary>
    /// Reads through MainAsphaltForm, so it throws until Initialize(MainAsphaltForm) has assigned
    /// the form.
    /// </summary>
    public AsphaltResultsDoc OnlineDoc
    {
        get
        {
            return MainAsphaltForm.ActivitiesHandler.OnlineDoc;
        }
    }

    public AsphaltConfigure Configuration
    {
        get
        {
            return MainAsphaltForm.ActivitiesHandler.Configuration;
        }
    }

    public IPreferences Prefs => _preferences;

    public UserLevels UserLevel => UserLevels.User;

    public AsphaltLimits Limits => _limits;

    public IGuardian? Guardian { get; set; }

    /// <summary>
    /// Calibration is allowed when there is no Guardian or when it is inactive; otherwise the
    /// current user's calibrate setting decides.
    /// </summary>
    public bool GuardianCanCalibrate
    {
        get
        {
            if (Guardian == null)
            {
                return true;
            }

            if (!Guardian.Active)
            {
                return true;
            }

            return Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting);
        }
    }

    public IClientScheduler IdleScheduler => _idleScheduler;

    public static bool InstInfoOutDated { get; set; }

    private bool IsInitialized { get; set; }

    /// <summary>
    /// Returns false before MainForm is assigned, so InstrumentRunStateChanged then calls its
    /// handler directly on the calling thread.
    /// </summary>
    public bool InvokeRequiredForUI
    {
        get
        {
            if (MainForm != null)
            {
                return MainForm.InvokeRequired;
            }

            return false;
        }
    }

    /// <summary>
    /// The call is silently dropped when there is no form or the form is disposed; nothing queues
    /// it for later.
    /// </summary>
    public void BeginInvokeForUI(Delegate method, params object?[]? args)
    {
        if (MainForm != null && !MainForm.IsDisposed)
        {
            MainForm.BeginInvoke(method, args);
        }
    }

    public void InvokeForUI(Delegate method, params object[]? args)
    {
        if (MainForm != null && !MainForm.IsDisposed)
        {
            MainForm.Invoke(method, args);
        }
    }

    /// <summary>
    /// Returns default(TResult) when the form is missing or disposed, or when it is disposed while
    /// Invoke is waiting and throws ObjectDisposedException.
    /// </summary>
    public TResult? InvokeForUI<TResult>(Func<TResult> func)
    {
        if (MainForm != null && !MainForm.IsDisposed)
        {
            try
            {
                return (TResult)MainForm.Invoke(func);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        return default(TResult);
    }

    /// <summary>
    /// Posts func asynchronously and returns default(TResult) at once, so the value func produces
    /// never reaches the caller.
    /// </summary>
    public TResult? BeginInvokeForUI<TResult>(Func<TResult> func)
    {
        if (MainForm != null && !MainForm.IsDisposed)
        {
            try
            {
                MainForm.BeginInvoke(func);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        return default(TResult);
    }

    /// <summary>
    /// Returns the account name in its original case, unlike CurrentUserName, which lowercases it.
    /// </summary>
    public string GetCurrentUserName()
    {
        WindowsIdentity current = WindowsIdentity.GetCurrent();
        if (current != null)
        {
            return current.Name;
        }

        return string.Empty;
    }

    public AppType AppType => AppType.TabbedModern;

    /// <summary>
    /// Windows LogonUser; IsValidCredentials passes logon type 2 (interactive) and provider 0
    /// (default) and only uses the success flag and the returned token handle.
    /// </summary>
    [DllImport("advapi32.dll", EntryPoint = "LogonUser")]
    public static extern bool LogonUser(string pszUsername, string pszDomain, string pszPassword, int dwLogonType, int dwLogonProvider, ref nint phToken);

    private void InitializeVariablesHandler()
    {
        AsphaltVariableSupport.Instance.InitializeVariablesHandler();
    }

    private void InitializeVariablesHandlerForInstrument()
    {
        AsphaltVariableSupport.Instance.InitializeVariablesHandlerForInstrument(Instrument);
    }

    /// <summary>
    /// The instrument can raise this event on a worker thread; BeginInvoke posts the handler
    /// without blocking that thread, and the two run states are passed as delegate arguments.
    /// </summary>
    private void InstrumentRunStateChanged(object? sender, RunStateEventArgs e)
    {
        if (InvokeRequiredForUI)
        {
            BeginInvokeForUI(new RunStateChanged(OnRunStateChanged), e.OldRunState, e.NewRunState);
        }
        else
        {
            OnRunStateChanged(e.OldRunState, e.NewRunState);
        }
    }

    /// <summary>
    /// Tells the real-time host first, then finishes the online document, then refreshes the main
    /// form, so the form sees the document already ended and saved.
    /// </summary>
    private void OnRunStateChanged(RunState oldRunState, RunState newRunState)
    {
        if (Instrument is IRealTimeProvider { RealTimeHost: not null })
        {
            ((IRealTimeProvider)Instrument).RealTimeHost?.OnStateChanged();
        }

        // Only a return to idle from mapping, raw data, a running experiment or overload ends and
        // saves the online document; a transition such as idle to running only notifies the host
        // and the form.
        if (oldRunState == RunState.mapping || oldRunState == RunState.rawData || oldRunState == RunState.runningExp || oldRunState == RunState.overLoad)
        {
            if (newRunState == RunState.idle)
            {
                AsphaltResultsDoc onlineDoc = OnlineDoc;
                if (onlineDoc != null)
                {
                    onlineDoc.EndRun(true);
                    onlineDoc.Save();
                }
            }
        }

        // Only a MainAsphaltForm is refreshed; any other MainForm type is skipped.
        MainAsphaltForm mainAsphaltForm = MainForm as MainAsphaltForm;
        if (mainAsphaltForm != null)
        {
            mainAsphaltForm.OnRunStateChanged();
        }
    }

    /// <summary>
    /// ArDefinitions must be loaded before the scalar XML is read from the embedded resource, and
    /// variables are loaded last from AsphaltVariables.xml in the same assembly.
    /// </summary>
    private void LoadScalarsAndVariables()
    {
        Assembly executingAssembly = Assembly.GetExecutingAssembly();
        ArDefinitions.Instance.EnsureLoaded();
        Stream manifestResourceStream = executingAssembly.GetManifestResourceStream("CalroVex.Rheology.AR.FastTrack.AsphaltScalars.xml");
        ScalarManager2.Instance.LoadFromResources(manifestResourceStream);
        VariablesManager.Instance.LoadVariables("AsphaltVariables.xml", "Asphalt", Assembly.GetExecutingAssembly(), "CalroVex.Rheology.AR.FastTrack");
    }

    /// <summary>
    /// Returns false whenever startup must stop: an unresolved Guardian user, a password mutex
    /// timeout or failure, or a cancelled or aborted password dialog.
    /// </summary>
    private bool InitializeGuardian()
    {
        (string configurationFile, string fileUsed, ReadOnlyMemory<string> settingsFilesPaths) settingsFilePaths = Byalah.GetSettingsFilePaths();
        string configurationFile = settingsFilePaths.configurationFile;
        string fileUsed = settingsFilePaths.fileUsed;
        ReadOnlyMemory<string> settingsFilesPaths = settingsFilePaths.settingsFilesPaths;
        // IsGuardianLicensed reads the key files on its first call and sets UseKeyCache as a side
        // effect, so this is where licensing is first evaluated during startup.
        if (!IsGuardianLicensed)
        {
            Byalah.DeleteSettingsFilesIfNecessary(settingsFilesPaths);
        }

        // Passes this object as the user resolver and licensing source, then forwards every
        // Guardian logging event to PostGuardianLog.
        Guardian = new Byalah(configurationFile, fileUsed, AppDefaults.DefaultGroupsSettings.DefaultGroups, AppDefaults.DefaultGroupsSettings.DefaultGlobalBoolSettings, AppDefaults.DefaultGroupsSettings.DefaultGlobalStringSettings, AppDefaults.DefaultGroupsSettings.DefaultSignatureLevels, "TAService", this, null);
        Guardian.LoggingEvent += delegate(object sender, EventArgs args)
        {
            PostGuardianLog(args);
        };
        // A current user named "unknown" in any case means Guardian could not match the Windows
        // account; the error dialog appends the lowercased Windows name and startup stops.
        if (Guardian.Active && ((IGuardianUser)Guardian.CurrentUser).Name.ToLower() == "unknown")
        {
            string userName = "unknown";
            WindowsIdentity current = WindowsIdentity.GetCurrent();
            if (current != null)
            {
                userName = current.Name.ToLower();
            }

            TAMessageBox.Show(MainApp.App.MainForm, Resources.GuardianValidationErrorDialogTitle, Resources.GuardianValidationErrorDialogText + userName, MessageBoxIcon.Hand);
            return false;
        }

        // The password is forced only for user levels other than Service and Developer, and only
        // when the current user's force-password setting is enabled.
        if (Guardian.Active && StartupParameters.UserLevel != UserLevels.Service.ToString() && StartupParameters.UserLevel != UserLevels.Developer.ToString() && Guardian.CurrentUser.IsEnabled(SettingConstants.ForcePasswordOnConnectGuid))
        {
            using Mutex mutex = new Mutex(initiallyOwned: false, "CalroVex TRIOS Guardian Password Mutex");
            try
            {
                // The mutex is named system-wide, so several instances starting together show the
                // password dialog one at a time; an instance that waits more than five seconds
                // gives up and startup stops.
                if (!mutex.WaitOne(TimeSpan.FromSeconds(5.0), exitContext: false))
                {
                    MainAppNotify.NotifyNoDialogDebug("Mutex timeout waiting for another instances guardian password box... killing instance");
                    return false;
                }
            }
            catch (Exception)
            {
                MainAppNotify.NotifyNoDialogDebug("SAW EXCEPTION in waiting for Guardian Login mutex");
                return false;
            }

            try
            {
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                using DialogWrapper<GuardianPasswordForm> dialogWrapper = DialogWrapper.CreateFromForm(new GuardianPasswordForm(Guardian));
                // The first delegate centres the dialog; the second is handed to the wrapper as
                // the source of a default result taken from the modal-dialog default result
                // provider.
                DialogResult dialogResult = dialogWrapper.ShowDialog(delegate (GuardianPasswordForm frm)
                {
                    frm.StartPosition = FormStartPosition.CenterScreen;
                }, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_FastTrack_ModalDialogDefaultResultProvider>().Asphalt_AsphaltApp_PromptGuardianPasswordForm());
                // Cancel stops startup with only a debug note, while Abort below logs a
                // shutdown-level notification with code 10609 and the Windows account name; any
                // other result lets startup continue.
                if (dialogResult == DialogResult.Cancel)
                {
                    MainAppNotify.NotifyNoDialogDebug("TRIOS Closing due to cancelling the guardian password dialog when guardian was enabled.");
                    return false;
                }

                if (dialogResult == DialogResult.Abort)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.ShutdownApp, 10609, string.Format(CalroVex.Common.GuardianUI.Properties.Resources.GuardianUnseccessfulLoginAttempt, identity.Name));
                    return false;
                }
            }
            finally
            {
                // Runs whether the dialog succeeds or throws, so the next waiting instance can
                // acquire the mutex; the using declaration then disposes it.
                mutex.ReleaseMutex();
            }
        }

        return true;
    }

    private void PostGuardianLog(EventArgs args)
    {
        // The notification code is the message number offset by 10600; for example, a message enum
        // value of 3 gives code 10603.
        ushort code = (ushort)((int)((IGuardianEventArg)args).messageNumber + 10600);
        // Timeout events are logged as warnings and file-save failures as insignificant; all other
        // events are informational.
        NotificationLevel level = NotificationLevel.Information;
        if (((IGuardianEventArg)args).messageNumber == NotificationMessageEnum.Timeout)
        {
            level = NotificationLevel.Warning;
        }

        if (((IGuardianEventArg)args).messageNumber == NotificationMessageEnum.FileSaveFailure)
        {
            level = NotificationLevel.Insignificant;
        }

        string guardianLogText = GetGuardianLogText((IGuardianEventArg)args);
        MainAppNotify.NotifyNoDialog(level, code, guardianLogText);
    }

    /// <summary>
    /// The first read sets UseKeyCache to true and looks for any local key whose options include
    /// bit 4; later reads return the stored flag until UseKeyCache is reset.
    /// </summary>
    public bool IsGuardianLicensed
    {
        get
        {
            if (!UseKeyCache)
            {
                // UseKeyCache is shared with GetKeyedOptions, so after this runs a later
                // GetKeyedOptions call takes its cached branch and returns _currentKey as it
                // stands.
                UseKeyCache = true;
                _keyedOptionsManager.ReloadKeys(true);
                foreach (TAKey key in _keyedOptionsManager.GetLocalKeysFromFile())
                {
                    if ((key.Options & 4) == 4L)
                    {
                        _isGuardianLicensed = true;
                        break;
                    }
                }
            }

            return _isGuardianLicensed;
        }
    }

    /// <summary>
    /// Setting this to false makes the next GetKeyedOptions or IsGuardianLicensed call read the key
    /// files again.
    /// </summary>
    public bool UseKeyCache { get; set; }

    public const string DefaultKeyFileExtension = ".takey";

    /// <summary>
    /// These values go unchanged to both TRIOSHasher.Encrypt in SetKeyedOptions and
    /// TRIOSHasher.Decrypt in GetKeyedOptions; changing any of them makes stored Hash settings fail
    /// to decrypt, and the code then falls back to reading the key files.
    /// </summary>
    private const string PassPhrase = "<PASS_PHRASE>";

    private const string SaltValue = "<SALT_VALUE>";

    private const string HashAlgorithm = "SHA1";

    private const int PasswordIterations = 2;

    private const string InitVector = "<INIT_VECTOR>";

    private const int KeySize = 256;

    /// <summary>
    /// Tries the encrypted per-user "Hash" setting first and reads the key files only when that
    /// cache is missing, stale or unreadable. The cache is valid only if its text starts with
    /// machine|user|total key-file bytes|file count|. For example, on machine M with user U, two
    /// .takey files of 512 and 300 bytes and three files in the folder, the prefix is "M|U|812|3|".
    /// The rest must split into exactly an unexpired date and an options number.
    /// </summary>
    public long GetKeyedOptions()
    {
        long keyedOptions = 0L;
        if (UseKeyCache)
        {
            keyedOptions = _currentKey;
        }
        else
        {
            UseKeyCache = true;
            bool needsKeyFileProcessing = true;
            string applicationDataPath = Prefs.GetApplicationDataPath(ApplicationDataScope.Machine, "Keys");
            if (Directory.Exists(applicationDataPath))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(applicationDataPath);
                long keyFilesLength = 0L;
                // The count covers every file in the folder, not only .takey files, so adding or
                // removing any file there changes the prefix and invalidates the cache.
                FileInfo[] files = directoryInfo.GetFiles();
                if (files.Length != 0)
                {
                    foreach (FileInfo fileInfo in files)
                    {
                        if (fileInfo.Name.ToLower().EndsWith(DefaultKeyFileExtension))
                        {
                            keyFilesLength += fileInfo.Length;
                        }
                    }

                    if (keyFilesLength > 0)
                    {
                        string hashPrefix = Environment.MachineName + "|" + Environment.UserName + "|" + keyFilesLength + "|" + files.Length + "|";
                        string decryptedHash = null;
                        string userSetting = (string?)_preferences.GetUserSetting("Hash");
                        try
                        {
                            if (!string.IsNullOrEmpty(userSetting))
                            {
                                decryptedHash = TRIOSHasher.Decrypt(userSetting, PassPhrase, SaltValue, HashAlgorithm, 2, InitVector, KeySize);
                            }
                        }
                        catch (Exception ex)
                        {
                            decryptedHash = null;
                            Trace.WriteLine("Exeption in Decryption of keys: " + ex.InnerException);
                        }

                        if (!string.IsNullOrEmpty(decryptedHash) && decryptedHash.StartsWith(hashPrefix))
                        {
                            string[] hashParts = decryptedHash.Substring(hashPrefix.Length).Split('|');
                            if (hashParts.Length == 2 && DateTime.TryParse(hashParts[0], out var expireDate) && DateTime.Now <= expireDate && long.TryParse(hashParts[1], out var cachedOptions))
                            {
                                keyedOptions = cachedOptions;
                                needsKeyFileProcessing = false;
                            }
                        }
                    }
                }

                // Also runs when the folder holds no files or no key-file bytes. When the folder
                // does not exist, the result stays 0 and is still cached.
                if (needsKeyFileProcessing)
                {
                    keyedOptions = ProcessTriosOptionKeyFiles();
                }
            }

            // Stored and announced only on the uncached path, so KeyedOptionsChanged fires once
            // per cache reset, with null event args.
            _currentKey = keyedOptions;
            EventHandler keyedOptionsChanged = this.KeyedOptionsChanged;
            keyedOptionsChanged?.Invoke(this, null);
        }

        return keyedOptions;
    }

    /// <summary>
    /// Combines with OR the options of every key file that Zuul.GetKeyFromFile reads and that has
    /// not expired; a key expiring exactly now still counts. nextExpire is the earliest expiry
    /// among those keys. For example, a key with options 1 and a later expiry plus a key with
    /// options 4 and a sooner expiry give 5, with the sooner expiry.
    /// </summary>
    private long ProcessTriosOptionKeyFiles()
    {
        long keyedOptions = 0L;
        string applicationDataPath = Prefs.GetApplicationDataPath(ApplicationDataScope.Machine, "Keys");
        DateTime expireDate = default;
        long options = default;
        if (Directory.Exists(applicationDataPath))
        {
            string[] files = Directory.GetFiles(applicationDataPath, "*" + DefaultKeyFileExtension);
            if (files.Length != 0)
            {
                DateTime nextExpire = DateTime.MinValue;
                foreach (string fileName in files)
                {
                    if (Zuul.GetKeyFromFile(fileName, out expireDate, out options) && !(expireDate < DateTime.Now))
                    {
                        if (nextExpire == DateTime.MinValue || nextExpire > expireDate)
                        {
                            nextExpire = expireDate;
                        }

                        keyedOptions |= options;
                    }
                }

                // Called even when no key qualified; a value of 0 makes SetKeyedOptions delete the
                // cached hash rather than store it.
                SetKeyedOptions(nextExpire, keyedOptions);
            }
        }

        return keyedOptions;
    }

    /// <summary>
    /// Writes the cache only for a nonzero value and a folder holding key-file bytes; in every
    /// other case the "Hash" setting is deleted. The fingerprint fields match those GetKeyedOptions
    /// checks, so both methods must build them the same way.
    /// </summary>
    public void SetKeyedOptions(DateTime nextExpire, long value)
    {
        bool deleteHash = true;
        if (value != 0L)
        {
            string applicationDataPath = Prefs.GetApplicationDataPath(ApplicationDataScope.Machine, "Keys");
            if (Directory.Exists(applicationDataPath))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(applicationDataPath);
                long keyFilesLength = 0L;
                FileInfo[] files = directoryInfo.GetFiles();
                if (files.Length != 0)
                {
                    foreach (FileInfo fileInfo in files)
                    {
                        if (fileInfo.Name.ToLower().EndsWith(DefaultKeyFileExtension))
                        {
                            keyFilesLength += fileInfo.Length;
                        }
                    }

                    if (keyFilesLength > 0)
                    {
                        // ToShortDateString keeps only the day, in the current culture.
                        // GetKeyedOptions parses it back as midnight, so the cache stops being
                        // valid at the start of the expiry day, and a culture change between write
                        // and read makes the parse fail and forces a key-file read.
                        string hash = Environment.MachineName + "|" + Environment.UserName + "|" + keyFilesLength + "|" + files.Length + "|" + nextExpire.ToShortDateString() + "|" + value;
                        hash = TRIOSHasher.Encrypt(hash, PassPhrase, SaltValue, HashAlgorithm, 2, InitVector, KeySize);
                        _preferences.SetUserSetting("Hash", hash);
                        deleteHash = false;
                    }
                }
            }
        }

        if (deleteHash)
        {
            _preferences.DeleteUserSetting("Hash");
        }
    }

    /// <summary>
    /// Builds the log text for a Guardian event. Timeout and unlisted message types give an empty
    /// string, which PostGuardianLog still posts.
    /// </summary>
    private string GetGuardianLogText(IGuardianEventArg args)
    {
        string result = "";
        switch (args.messageNumber)
        {
            case NotificationMessageEnum.UserAdded:
                if (args == null)
                {
                    return result;
                }

                if (args.OptionalObject == null)
                {
                    return result;
                }

                if (args.OptionalObject is IGuardianUser)
                {
                    IGuardianUser user = (IGuardianUser)args.OptionalObject;
                    // The added user's group is looked up by GroupId in the Guardian group list to
                    // put the group name into the message.
                    result = string.Format(Resources.NotifyUserAdded, user.Name, (from x in Guardian.GroupManager.Groups
                                                                                  where x.Id == user.GroupId
                                                                                  select x).FirstOrDefault().Name);
                }

                return result;
            case NotificationMessageEnum.UserRemoved:
                if (args == null)
                {
                    return result;
                }

                if (args.OptionalObject == null)
                {
                    return result;
                }

                // A list of names is joined with ", " and the trailing separator removed; for
                // example, ["a","b"] becomes "a, b, " and then "a, b". A single string is also
                // accepted.
                if (args.OptionalObject is List<string>)
                {
                    List<string> userNames = (List<string>)args.OptionalObject;
                    string names = "";
                    foreach (string userName in userNames)
                    {
                        names = names + userName + ", ";
                    }

                    if (names.Length >= 2)
                    {
                        names = names.Remove(names.Length - 2);
                    }

                    result = string.Format(Resources.NotifyUserRemoved, names);
                }

                if (args.OptionalObject is string)
                {
                    result = string.Format(Resources.NotifyUserRemoved, args.OptionalObject);
                }

                return result;
            case NotificationMessageEnum.Timeout:
                return result;
            case NotificationMessageEnum.MasterPasswordFailure:
                // The bool says whether strict enforcement was switched on or off; any other
                // payload leaves the text empty.
                if (args.OptionalObject is bool)
                {
                    if ((bool)args.OptionalObject)
                    {
                        result = string.Format(Resources.StrictNotificationChanged, Resources.StrictEnforcementEnabled);
                    }
                    else
                    {
                        result = string.Format(Resources.StrictNotificationChanged, Resources.StrictEnforcementDisabled);
                    }
                }

                return result;
            case NotificationMessageEnum.FileSaveFailure:
                result = "Guardian failed to save settings file: " + args.OptionalObject.ToString();
                return result;
            default:
                return result;
        }
    }

    public event EventHandler KeyedOptionsChanged;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName fills in the calling property's name when no name is passed.
    /// </summary>
    public virtual void RaisePropertyChanged([CallerMemberName] string? propertyName = null)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public string CurrentUserName
    {
        get
        {
            if (_currentUserName != null && _currentUserName != "")
            {
                return _currentUserName;
            }

            string result = "unknown";
            WindowsIdentity current = WindowsIdentity.GetCurrent();
            if (current != null)
            {
                result = current.Name.ToLower();
            }

            return result;
        }
    }

    /// <summary>
    /// True only if some readable key file carrying option bit 4 has already expired; expired keys
    /// without that bit, a missing folder and an empty folder all give false.
    /// </summary>
    public bool IsExpired
    {
        get
        {
            string applicationDataPath = Prefs.GetApplicationDataPath(ApplicationDataScope.Machine, "Keys");
            DateTime expireDate = default;
            long options = default;
            if (Directory.Exists(applicationDataPath))
            {
                string[] files = Directory.GetFiles(applicationDataPath, "*" + DefaultKeyFileExtension);
                if (files.Length != 0)
                {
                    foreach (string fileName in files)
                    {
                        if (Zuul.GetKeyFromFile(fileName, out expireDate, out options) && (options & 4) == 4 && expireDate < DateTime.Now)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Always null: no PDF printer is provided.
    /// </summary>
    public IPdfPrinter PdfPrinter => null;

    /// <summary>
    /// An empty group never matches. Otherwise the current account matches either directly by
    /// lowercased name or through one of its Windows groups. Stored Guardian user names are
    /// compared as they are, so only lowercase entries can match.
    /// </summary>
    public bool IsCurrentUserInGroup(IGuardianGroup group)
    {
        if (group.Users.Count == 0)
        {
            return false;
        }

        using WindowsIdentity current = WindowsIdentity.GetCurrent();
        if (group.Users.Any((IGuardianUser x) => x.Name == current.Name.ToLower()))
        {
            return true;
        }

        if (windowsGroups.Count == 0)
        {
            // Group references that cannot be translated to account names are skipped, so the
            // cache can hold fewer groups than the token carries.
            foreach (IdentityReference groupReference in current.Groups)
            {
                try
                {
                    IdentityReference identityReference = groupReference.Translate(typeof(NTAccount));
                    if (!windowsGroups.Contains(identityReference.Value.ToLower()))
                    {
                        windowsGroups.Add(identityReference.Value.ToLower());
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        foreach (IGuardianUser user in group.Users)
        {
            if (windowsGroups.Contains(user.Name))
            {
                return true;
            }
        }

        return false;
    }

    public bool IsValidCredentials(string name, string password)
    {
        int separatorIndex = name.IndexOf('\\');
        string pszDomain = string.Empty;
        string userName = name;
        if (separatorIndex != -1)
        {
            pszDomain = name.Substring(0, separatorIndex);
            userName = name.Substring(separatorIndex + 1);
        }

        if (string.IsNullOrEmpty(pszDomain) && string.IsNullOrEmpty(pszDomain))
        {
            WindowsIdentity.GetCurrent().Name.ToLower().IndexOf('\\');
            if (separatorIndex != -1)
            {
                pszDomain = name.Substring(0, separatorIndex);
                userName = name.Substring(separatorIndex + 1);
            }
        }

        nint phToken = IntPtr.Zero;
        bool isValid = LogonUser(userName, pszDomain, password, 2, 0, ref phToken);
        // A token is returned only on success and is closed right away, because only the success
        // flag is used.
        if (phToken != IntPtr.Zero)
        {
            CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager.NativeMethods.CloseHandle(phToken);
        }

        return isValid;
    }

    /// <summary>
    /// Unlike IsCurrentUserInGroup, only matches through Windows group membership are returned; a
    /// direct match on the account name is not. Shares the same lazily filled windowsGroups cache.
    /// </summary>
    public List<IGuardianUser> UsersLinkedToCurrentUser(IGuardianGroup group)
    {
        List<IGuardianUser> list = new List<IGuardianUser>();
        if (group.Users.Count == 0)
        {
            return list;
        }

        WindowsIdentity current = WindowsIdentity.GetCurrent();
        if (windowsGroups.Count == 0)
        {
            foreach (IdentityReference groupReference in current.Groups)
            {
                try
                {
                    IdentityReference identityReference = groupReference.Translate(typeof(NTAccount));
                    if (!windowsGroups.Contains(identityReference.Value.ToLower()))
                    {
                        windowsGroups.Add(identityReference.Value.ToLower());
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        foreach (IGuardianUser user in group.Users)
        {
            if (windowsGroups.Contains(user.Name))
            {
                list.Add(user);
            }
        }

        return list;
    }

    /// <summary>
    /// MainForm and MainAsphaltForm refer to the same form from here on; the UI invoke helpers and
    /// OnlineDoc depend on this assignment.
    /// </summary>
    public void Initialize(MainAsphaltForm form)
    {
        MainForm = form;
        MainAsphaltForm = form;
        InitializeVariablesHandler();
    }

    /// <summary>
    /// Work runs only until a call succeeds. ParseCommandLine must come before InitializeGuardian
    /// because the Guardian check reads StartupParameters.UserLevel. A Guardian failure returns
    /// false and leaves IsInitialized unset.
    /// </summary>
    public bool Initialize()
    {
        if (!IsInitialized)
        {
            // Forwards the keying helper's option changes through this object's own
            // KeyedOptionsChanged event.
            _keyingHelper.KeyedOptionsChanged += delegate (object sender, EventArgs args)
            {
                if (this.KeyedOptionsChanged != null)
                {
                    this.KeyedOptionsChanged(sender, args);
                }
            };
            LoadScalarsAndVariables();
            ParseCommandLine();
            if (!InitializeGuardian())
            {
                return false;
            }

            // Stores SmartSwapEnabled as 0, which matches InitializeInstrument switching the
            // smart-swap handler off.
            Prefs.SetUserSetting("ARGeometryManagerKey", "SmartSwapEnabled", 0);
            IsInitialized = true;
        }

        return true;
    }

    /// <summary>
    /// Work queued on the scheduler runs when the WinForms message loop goes idle; each call
    /// creates a new scheduler and adds another Idle handler.
    /// </summary>
    public void InitializeUserInterfaceComponents(Form form)
    {
        _idleScheduler = new Scheduler();
        Application.Idle += _idleScheduler.OnIdle;
    }

    public void SaveUserDefinedVariables()
    {
    }

    public bool CanLoadProcedure(InstrumentType instrumentType)
    {
        return false;
    }

    /// <summary>
    /// Returns the cached instrument of the requested type, or creates one through the factory. A
    /// null result from the factory is not cached, so the next call tries again.
    /// </summary>
    public IInstrument GetOfflineInstrument(InstrumentType type)
    {
        IInstrument instrument = null;
        if (_offlineInstruments is not null)
        {
            foreach (IInstrument offlineInstrument in _offlineInstruments)
            {
                if (offlineInstrument.InstrumentType == type)
                {
                    instrument = offlineInstrument;
                    break;
                }
            }
        }
        else
        {
            _offlineInstruments = new List<IInstrument>();
        }

        if (instrument == null)
        {
            instrument = InstrumentFactory.CreateInstrument(type);
            if (instrument != null)
            {
                _offlineInstruments.Add(instrument);
            }
        }

        return instrument;
    }

    public void DisposeOfflineInstruments()
    {
    }

    public void ClearInstInfoCaches(bool clearAccessedData)
    {
    }

    public void NotifyDialog(NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool addPleaseContactTa = false, bool waitForUserResponseIfNonUiThread = false, List<ushort> clearingCodes = null)
    {
        _notificationHandler.NotifyDialog(level, notificationCode, message, e, addPleaseContactTa, waitForUserResponseIfNonUiThread, clearingCodes);
    }

    public void NotifyDialogWithRequest(NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool addPleaseContactTa = false, bool waitForUserResponseIfNonUiThread = false, List<ushort> clearingCodes = null)
    {
        _notificationHandler.NotifyDialogWithRequest(level, notificationCode, message, e, addPleaseContactTa, waitForUserResponseIfNonUiThread, clearingCodes);
    }

    public void NotifyNoDialog(NotificationLevel level, ushort notificationCode, string message, Exception e = null, bool ensureControlVisible = false)
    {
        _notificationHandler.NotifyNoDialog(level, notificationCode, message, e, ensureControlVisible);
    }

    /// <summary>
    /// Debug messages are always posted at Insignificant level with code 10000.
    /// </summary>
    public void NotifyNoDialogDebug(string message, Exception e = null, bool ensureControlVisible = false)
    {
        _notificationHandler.NotifyNoDialog(NotificationLevel.Insignificant, 10000, message, e, ensureControlVisible);
    }

    public bool NotificationDialogDisplayed => _notificationHandler.NotificationDialogDisplayed;

    /// <summary>
    /// Looks in the native registry view first and then in the 32-bit view; a missing key or an
    /// empty BuildNumber falls back to the private-build text.
    /// </summary>
    public void AddApplicationStartNotification()
    {
        RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\CalroVex\\TRIOS") ?? Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\CalroVex\\TRIOS");
        string buildNumber = Resources.PrivateBuildText;
        if (registryKey != null)
        {
            buildNumber = (string)registryKey.GetValue("BuildNumber");
        }

        if (string.IsNullOrEmpty(buildNumber))
        {
            buildNumber = Resources.PrivateBuildText;
        }

        NotifyNoDialog(NotificationLevel.Information, 10132, string.Format(Resources.NotifyBuild, Application.ProductVersion, buildNumber));
    }

    public void CloseDialog()
    {
        _notificationHandler.CloseDialog();
    }

    public void ShowNext()
    {
        _notificationHandler.ShowNext();
    }

    public void ShowPrevious()
    {
        _notificationHandler.ShowPrevious();
    }

    /// <summary>
    /// Returns true to cancel closing, which happens when the instrument's document support
    /// refuses. Otherwise the activities run their pre-close step and the event log is saved before
    /// the connection is closed, because SaveDhrLog needs the instrument online.
    /// </summary>
    public bool PreCloseApp(FormWindowState windowState, AsphaltActivities activitiesHandler)
    {
        bool result = false;
        if (Instance.Instrument is IInstrumentDocumentSupport instrumentDocumentSupport)
        {
            result = !instrumentDocumentSupport.CanCloseApp();
        }

        if (!result)
        {
            if (activitiesHandler != null)
            {
                activitiesHandler.PreCloseApp();
            }

            SaveDhrLog();
            if (Instrument != null)
            {
                Instrument.CloseConnection();
            }
        }

        return result;
    }

    /// <summary>
    /// Requires MainForm to be assigned.
    /// </summary>
    public void CloseApp()
    {
        MainForm.Close();
    }

    /// <summary>
    /// Always replaces StartupParameters and always returns true. Environment.GetCommandLineArgs
    /// includes the executable path, so more than one entry means real arguments were given.
    /// </summary>
    public static bool ParseCommandLine()
    {
        TRIOSCommandLineOptions commandLineOptions = new TRIOSCommandLineOptions();
        StartupParameters = new StartupParameters();
        List<string> arguments = new List<string>();
        arguments.AddRange(Environment.GetCommandLineArgs());
        if (arguments.Count > 1)
        {
            StartupParameters.HasCommandlineArgument = true;
            CommandLineParser.FixCommandLineParameters(arguments);
            // Parser messages go to a fixed 4086-byte in-memory buffer and are never shown; the
            // instrument lookup below runs whether or not parsing succeeded.
            using (MemoryStream output = new MemoryStream(new byte[4086]))
            {
                using (TextWriter writer = new StreamWriter(output))
                {
                    CommandLineParserSettings settings = new CommandLineParserSettings(writer);
                    if (!new CommandLineParser(settings).ParseArguments(arguments.ToArray(), commandLineOptions))
                    {
                        writer.Flush();
                        output.Flush();
                    }

                    TryUpdatingInstrumentInformation(commandLineOptions);
                }
            }
        }

        StartupParameters.SetArgumentsFromCommandLineOptions(commandLineOptions);
        return true;
    }

    /// <summary>
    /// Offline mode, given as a case-insensitive "true", skips both lookups. The IP lookup is tried
    /// first and accepted only when its data is not outdated. The serial-number lookup runs only if
    /// that left the info unverified.
    /// </summary>
    private static void TryUpdatingInstrumentInformation(TRIOSCommandLineOptions options)
    {
        if (!string.Equals(options.Offline, bool.TrueString, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(options.IPAddress))
        {
            QuadaRio.INSTRUMENT_DATA instrumentData = QuadaRio.ConnectionHelper.VerifyInstrumentInfoByIp(options.IPAddress, options.InstrumentSerial, out var dataOutDated);
            if (instrumentData != null && !dataOutDated)
            {
                options.InstrumentType = instrumentData.sModel;
                options.InstrumentSerial = instrumentData.sInstSerial;
                StartupParametersBase.SetAccessArgs(new INST_ACCESS(QuadaRio.ConnectionHelper.GetInstAccess(instrumentData)));
                CalroVex.Asphalt.StartupParameters.InstInfoVerified = true;
                InstInfoOutDated = false;
            }
        }

        if (!string.Equals(options.Offline, bool.TrueString, StringComparison.OrdinalIgnoreCase) && !CalroVex.Asphalt.StartupParameters.InstInfoVerified && !string.IsNullOrEmpty(options.InstrumentSerial))
        {
            QuadaRio.INSTRUMENT_DATA instrumentData = QuadaRio.ConnectionHelper.GetInstrumentInfoBySerialNumber(options.InstrumentSerial, out bool dataOutDated, mustWait: false);
            if (instrumentData != null)
            {
                options.InstrumentType = instrumentData.sModel;
                StartupParametersBase.SetAccessArgs(new INST_ACCESS(QuadaRio.ConnectionHelper.GetInstAccess(instrumentData)));
                // The IP option is rebuilt from StartupParameters.InstDotIP, with ":port" appended
                // only for models whose name starts with "NG".
                options.IPAddress = StartupParameters.InstDotIP + (instrumentData.sModel.StartsWith("NG") ? $":{instrumentData.PortNumber}" : string.Empty);
                InstInfoOutDated = dataOutDated;
            }

            InstInfoOutDated = dataOutDated;
            // Verified only when the serial lookup found data that is not outdated; outdated data
            // still sets the access arguments.
            CalroVex.Asphalt.StartupParameters.InstInfoVerified = instrumentData != null && !dataOutDated;
        }
    }

    /// <summary>
    /// Fails before any instrument is created when the access type is empty or unsupported,
    /// returning the message from CheckSupportedInstrumentType.
    /// </summary>
    public bool InitializeNonUserInterfaceObjects(Splash splashDialog, out string errorMessage)
    {
        splashDialog.SetDescriptionText(Resources.SplashSettings);
        InitializeVariablesHandler();
        ScalarManager2 scalarManager = ScalarManager2.Instance;
        scalarManager.Contains(ScalarIds.Generic);
        splashDialog.SetDescriptionText(Resources.SplashInstrument);
        if (!CheckSupportedInstrumentType(StartupParameters, out errorMessage))
        {
            return false;
        }

        return InitializeInstrument(splashDialog, out errorMessage);
    }

    /// <summary>
    /// Deleting the last-access file means GetLastAccessedParams finds nothing, so the next start
    /// does not reuse a connection that just failed.
    /// </summary>
    private void CleanUpLastUsed()
    {
        if (File.Exists(CalroVex.Asphalt.StartupParameters.LastAccessFileName))
        {
            File.Delete(CalroVex.Asphalt.StartupParameters.LastAccessFileName);
        }
    }

    /// <summary>
    /// Each of the three failure paths (bad IP, no instrument, instrument not online) deletes the
    /// last-access file. After that, variables are bound to the instrument and run-state events
    /// subscribed before geometries are set up.
    /// </summary>
    private bool InitializeInstrument(Splash splashDialog, out string errorMessage)
    {
        try
        {
            Instrument = InstrumentFactory.CreateInstrument(StartupParameters);
        }
        catch (BadInstrumentIPException)
        {
            CleanUpLastUsed();
            errorMessage = "Failed to Connect to instrument at: " + StartupParameters.InstDotIP;
            return false;
        }

        if (Instrument == null)
        {
            errorMessage = InstrumentFactory.ErrorMessage;
            if (string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = string.Format(Resources.InstrumentLoadFailed, StartupParameters.AccessArgs.type);
            }

            CleanUpLastUsed();
            return false;
        }

        if (!Instrument.IsOnline)
        {
            errorMessage = "Failed to Connect to instrument at: " + StartupParameters.InstDotIP;
            CleanUpLastUsed();
            return false;
        }

        InitializeVariablesHandlerForInstrument();
        Instrument.RunStateChanged += InstrumentRunStateChanged;
        if (Instrument is IArInstrumentControllers iArInstrumentControllers)
        {
            // The instrument's start button and oven camera monitor are told to be ignored.
            iArInstrumentControllers.RequiredControl.IgnoreStartButton = true;
            iArInstrumentControllers.RequiredControl.IgnoreOvenCameraMonitor = true;
        }

        if (!InitializeGeometries(splashDialog, out errorMessage))
        {
            return false;
        }

        // Smart swap is switched off and the mapping prompt suppressed before temperature settings
        // are read.
        if (Instrument is IInstrumentAr iInstrumentAr)
        {
            iInstrumentAr.SmartSwapHandler.SmartSwapEnabled = false;
            iInstrumentAr.RotationalMappingState.ForceNoMappingPrompt = true;
            AsphaltUtilities.ReadTemperatureSettings();
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Instruments without geometry support succeed with an empty message; otherwise any non-empty
    /// text from CopyAllGeometries fails startup.
    /// </summary>
    private bool InitializeGeometries(Splash splashDialog, out string errorMessage)
    {
        if (Instrument is IInstrumentGeometry instrumentGeometry)
        {
            splashDialog.SetDescriptionText(Resources.SplashGeometry);
            instrumentGeometry.InitializeGeometrySupport();
            if (GeometryManager != null)
            {
                errorMessage = AsphaltGeometryHelper.CopyAllGeometries(GeometryManager.UserGeometryDirectory, GeometryManager);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    return false;
                }
            }
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// For example, "hr20" parses case-insensitively to HR20 and passes. An enum member outside the
    /// supported three gives the not-supported text. Unparsable text or Undefined gives the
    /// invalid-type text. An empty type returns false with a null message.
    /// </summary>
    private static bool CheckSupportedInstrumentType(StartupParametersBase startupParameters, out string errorMessage)
    {
        if (!string.IsNullOrEmpty(startupParameters.AccessArgs.type))
        {
            if (Enum.TryParse<InstrumentType>(startupParameters.AccessArgs.type, ignoreCase: true, out var instrumentType))
            {
                if (SupportedInstrumentTypes.Contains(instrumentType))
                {
                    errorMessage = null;
                    return true;
                }

                if (instrumentType != InstrumentType.Undefined)
                {
                    errorMessage = string.Format(Resources.InstrumentTypeNotSupported, startupParameters.AccessArgs.type);
                    return false;
                }
            }

            errorMessage = string.Format(Resources.InstrumentTypeInvalid, startupParameters.AccessArgs.type);
            return false;
        }

        errorMessage = null;
        return false;
    }

    public object XAMLControlIfContains(Control docTab)
    {
        return _xamlSupporter.XAMLControlIfContains(docTab);
    }

    public void XAMLControlAvailable(Control docTab)
    {
        _xamlSupporter.XAMLControlAvailable(docTab);
    }

    public object XAMLFreeControl(Control docTab)
    {
        return _xamlSupporter.XAMLFreeControl(docTab);
    }

    public bool TweakMenuItem(MenuItemWrapper mi)
    {
        return false;
    }

    public bool HandleCmd(string command, string options)
    {
        return false;
    }

    public bool HandleCmd(MenuItemWrapper mi)
    {
        return false;
    }

    /// <summary>
    /// Guardian must already be set by InitializeGuardian. This check compares the name
    /// case-sensitively with "Unknown", while InitializeGuardian lowercases it first.
    /// </summary>
    public bool CheckGuardianOk()
    {
        if (Guardian.Active && ((IGuardianUser)Guardian.CurrentUser).Name == "Unknown")
        {
            TAMessageBox.Show(MainApp.App.MainForm, Resources.GuardianValidationErrorDialogTitle, Resources.GuardianValidationErrorDialogText, MessageBoxIcon.Hand);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only runs its connection logic when no command-line arguments were given. Listening threads
    /// are stopped in the finally block, whatever the outcome. Offline is recomputed at the end in
    /// every case: an empty IP, or one starting with "localhost", means offline.
    /// </summary>
    public bool PromptForInstrumentIfRequired()
    {
        bool result = true;
        if (StartupParameters != null)
        {
            if (!StartupParameters.HasCommandlineArgument)
            {
                try
                {
                    if (!CalroVex.Asphalt.StartupParameters.InstInfoVerified || InstInfoOutDated)
                    {
                        StartupParameters.SetArgumentsFromCommandLineOptions(StartupParameters.Options);
                    }

                    StartupParameters.UpdateSettingsIfOffline(StartupParameters.Options);
                    result = StartupParameters.HasCommandlineArgument && StartupParameters.InstrumentType != "Undefined" && (!string.IsNullOrEmpty(StartupParameters.InstDotIP) || StartupParameters.Offline);
                    bool displayInstrumentView = ShouldDisplayInstrumentView();
                    if (!StartupParameters.Offline)
                    {
                        // When the instrument view is needed and no IP is known, the last-access
                        // settings are loaded first, which can fill in an IP and so change whether
                        // the view is still needed.
                        if (displayInstrumentView || !StartupParameters.HasCommandlineArgument || StartupParameters.InstrumentType == "Undefined")
                        {
                            if (!StartupParameters.HasCommandlineArgument || string.IsNullOrEmpty(StartupParameters.InstDotIP))
                            {
                                UpdateSettingsFromLast(displayInstrumentView);
                            }

                            displayInstrumentView = ShouldDisplayInstrumentView();
                            if (displayInstrumentView)
                            {
                                Trace.WriteLine(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + ": Before show connection dialog.");
                                // The dialog is filtered to the semicolon-separated model list; an
                                // empty serial number in the result means the user picked nothing,
                                // and the method then returns false.
                                QuadaRio.INST_ACCESS instAccess = QuadaRio.ConnectionHelper.ShowInstrumentView(StartupParameters.InstSerialNo, Resources.InstrumentViewTitle, "DHR1;DHR2;DHR3;ARG2;AR1500EX;AR2000EX;HR10;HR20;HR30", false, "FastTrack", false, Resources.FastTrack);
                                if (!string.IsNullOrEmpty(instAccess.instSerialNo))
                                {
                                    StartupParametersBase.SetAccessArgs(new INST_ACCESS(instAccess));
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                            else
                            {
                                result = true;
                            }
                        }
                    }
                }
                finally
                {
                    QuadaRio.ConnectionHelper.StopListeningThreads();
                }
            }

            StartupParameters.Offline = string.IsNullOrEmpty(StartupParameters.InstDotIP) || StartupParameters.InstDotIP.StartsWith("localhost");
        }

        return result;
    }

    /// <summary>
    /// Fills StartupParameters from the last-access file, then verifies the instrument by IP. The
    /// serial-number lookup is a fallback used only when no view will be shown. A successful IP
    /// check leaves InstInfoOutDated false and so marks the info verified.
    /// </summary>
    private static void UpdateSettingsFromLast(bool shouldDisplayInstrumentView)
    {
        string userLevel = UserLevels.User.ToString();
        string master = false.ToString();
        string serialNo = string.Empty;
        string instType = string.Empty;
        string instVersion = string.Empty;
        StartupParameters.InstDotIP = GetLastAccessedParams(ref userLevel, ref master, ref serialNo, ref instType, ref instVersion);
        StartupParameters.UserLevel = userLevel;
        // Missing data keeps the default "False"; only a case-insensitive "true" sets BeMaster.
        StartupParameters.BeMaster = master.Equals("true", StringComparison.CurrentCultureIgnoreCase);
        StartupParameters.InstSerialNo = serialNo;
        StartupParameters.InstrumentType = instType;
        StartupParameters.InstVersion = instVersion;
        Trace.WriteLine(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + ": Before verify by IP:PortNo.");
        QuadaRio.INSTRUMENT_DATA instrumentData = QuadaRio.ConnectionHelper.VerifyInstrumentInfoByIp(StartupParameters.InstDotIP, serialNo, out bool dataOutDated);
        Trace.WriteLine(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + ": After verify by IP:PortNo.");
        if (instrumentData != null && !dataOutDated)
        {
            CalroVex.Asphalt.StartupParameters.InstInfoVerified = true;
            InstInfoOutDated = false;
        }
        else if (!shouldDisplayInstrumentView)
        {
            instrumentData = QuadaRio.ConnectionHelper.GetInstrumentInfoBySerialNumber(serialNo, out bool serialDataOutDated, false);
            InstInfoOutDated = serialDataOutDated;
        }

        if (instrumentData != null)
        {
            StartupParametersBase.SetAccessArgs(new INST_ACCESS(QuadaRio.ConnectionHelper.GetInstAccess(instrumentData)));
        }

        CalroVex.Asphalt.StartupParameters.InstInfoVerified = !InstInfoOutDated;
    }

    /// <summary>
    /// Holding exactly Control forces offline with serial "Offline-&lt;type&gt;" and a localhost
    /// IP. Holding exactly Shift always shows the view, and Ctrl+Shift matches neither check. For
    /// example, with Control held and type HR20, the IP is no longer empty, so the result depends
    /// on ForceHideConnectionForm.
    /// </summary>
    private static bool ShouldDisplayInstrumentView()
    {
        if (Control.ModifierKeys == Keys.Control)
        {
            StartupParameters.Offline = true;
            StartupParameters.InstSerialNo = $"Offline-{StartupParameters.InstrumentType}";
            StartupParameters.InstDotIP = "localhost";
        }

        if (Control.ModifierKeys == Keys.Shift)
        {
            return true;
        }

        if (string.IsNullOrEmpty(StartupParameters.InstrumentType) || StartupParameters.InstrumentType == "Undefined")
        {
            return true;
        }

        if (string.IsNullOrEmpty(StartupParameters.InstDotIP))
        {
            return true;
        }

        return !CalroVex.Asphalt.StartupParameters.ForceHideConnectionForm;
    }

    /// <summary>
    /// Only an exception whose message is "Singleton violation" is reported and returns false; any
    /// other exception is swallowed and the method returns true.
    /// </summary>
    private static bool CreateListener()
    {
        try
        {
            QuadaRio.ConnectionHelper.CreateListener(false);
        }
        catch (Exception ex)
        {
            if (ex.Message == "Singleton violation")
            {
                TAMessageBox.Show(MainApp.App.MainForm, Resources.FailedToStart, Resources.MultipleListener, MessageBoxIcon.Hand);
                return false;
            }
        }

        return true;
    }

    public object GetXAMLControl(Control docTab)
    {
        return _xamlSupporter.GetXAMLControl(docTab);
    }

    public void SetXAMLControl(Control docTab, object xamlControl)
    {
        _xamlSupporter.SetXAMLControl(docTab, xamlControl);
    }

    public void FreezeAllXAMLControls()
    {
        _xamlSupporter.FreezeAllXAMLControls();
    }

    public void ThawAllXAMLControls()
    {
        _xamlSupporter.ThawAllXAMLControls();
    }

    /// <summary>
    /// Resource names are relative to the assembly's default resource prefix.
    /// </summary>
    public Stream GetResourceStream(string resourceName)
    {
        return Assembly.GetExecutingAssembly().GetManifestResourceStream("CalroVex.Rheology.AR.FastTrack." + resourceName);
    }

    /// <summary>
    /// These keying queries return false or an empty string when no keying helper is present.
    /// </summary>
    public bool IsOptionKeysEnabled(long options)
    {
        if (_keyingHelper != null)
        {
            return _keyingHelper.IsOptionKeysEnabled(options);
        }

        return false;
    }

    public bool CanRunKeyedOptions(long options)
    {
        if (_keyingHelper != null)
        {
            return _keyingHelper.CanRunKeyedOptions(options);
        }

        return false;
    }

    public string GetKeyedOptionsString()
    {
        if (_keyingHelper != null)
        {
            return _keyingHelper.GetKeyedOptionsString();
        }

        return string.Empty;
    }

    protected void OnUnitDisplayNamesChanged()
    {
        EventHandler unitDisplayNamesChanged = this.UnitDisplayNamesChanged;
        unitDisplayNamesChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Expects one semicolon-separated record of address, scrambled user level, master flag, serial
    /// and type, plus an optional version. With any field count other than 5 or 6, the whole file
    /// text is returned as the address and the ref values keep their defaults. A missing file
    /// returns an empty string.
    /// </summary>
    private static string GetLastAccessedParams(ref string userLevels, ref string master, ref string serialNo, ref string instType, ref string instVersion)
    {
        string lastAccessed = string.Empty;
        string lastAccessFileName = CalroVex.Asphalt.StartupParameters.LastAccessFileName;
        if (File.Exists(lastAccessFileName))
        {
            using (TextReader textReader = new StreamReader(lastAccessFileName))
            {
                lastAccessed = textReader.ReadToEnd();
                textReader.Close();
                string[] parts = lastAccessed.Split(';');
                switch (parts.Length)
                {
                    case 5:
                        lastAccessed = parts[0];
                        userLevels = UserLevelsScrambler.DeScramble(parts[1]);
                        master = parts[2];
                        serialNo = parts[3];
                        instType = parts[4];
                        break;
                    case 6:
                        lastAccessed = parts[0];
                        userLevels = UserLevelsScrambler.DeScramble(parts[1]);
                        master = parts[2];
                        serialNo = parts[3];
                        instType = parts[4];
                        instVersion = parts[5];
                        break;
                }
            }
        }

        return lastAccessed;
    }

    /// <summary>
    /// Only an online instrument that accepts commands is asked to store its event log. A failure
    /// is logged as warning 34038 and not rethrown, so shutdown continues.
    /// </summary>
    private void SaveDhrLog()
    {
        if (Instrument != null && Instrument.IsOnline && Instrument is ICmdConsumer cmdConsumer)
        {
            try
            {
                cmdConsumer.HandleCmd(new MenuItemWrapper("ArStoreEventLogShutDown"));
            }
            catch (Exception e)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 34038, Resources.InstrumentLogFileFailed, e);
            }
        }
    }
}
