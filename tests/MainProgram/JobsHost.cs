using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.Guardian;
using CalroVex.Common.Guardian.AppDefaults;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// The jobs' tests share MainApp.App, so they run alone, after the others.
    /// </summary>
    [Xunit.CollectionDefinition("MainApp", DisableParallelization = true)]
    public class MainAppCollection
    {
    }

    /// <summary>
    /// Stands in for the main program's application object (066 EuphylliaAppWrap, which Mono cannot
    /// load: its IPdfPrinter members take WPF types) as MainApp.App, with the services the jobs'
    /// classes ask it for: preferences, the variables handler and the idle scheduler made as
    /// EuphylliaAppWrap makes them, the sign-in service that resolves the user and checks a signer's password,
    /// the Guardian made as the program's Main makes it (this host resolving its users and licensing
    /// it as the program does from the key files, which no key passes), the notifications it is sent
    /// and the active document.
    /// </summary>
    public class JobsHost : IMainApp, IVariablesApp, IDocViewApp, INotifyable2, IGuardianUserResolver, IGuardianLicensing, IKeyedOptionsApp, IDisposable
    {
        public const string UserName = "LAB\\analyst";
        public const string Password = "pass-1";
        public readonly List<string> Notifications = new List<string>();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "jobs" + Guid.NewGuid().ToString("N"));

        // The tests leave the instruments they connected (the program has one at a time), whose commands to a
        // stand-in that has stopped wait for their time-out on pool threads. On a machine of two cores they would
        // take the pool's threads, and a later test's instrument would wait for one to handle its replies.
        static JobsHost() { System.Threading.ThreadPool.SetMinThreads(64, 64); }

        public JobsHost()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "Keys"));
            MainApp.App = this;
            Prefs = new Preferences(@"software\CalroVex\Trios\1.0", Folder, Folder);
            VariablesHandler = new FullVariablesHandler();
            Guardian = NewGuardian();
        }

        public void Dispose()
        {
            MainApp.App = null;
            Directory.Delete(Folder, true);
        }

        public Byalah NewGuardian() => new Byalah(Path.Combine(Folder, "Guardian.txt"), Path.Combine(Folder, "Guardian.hash"),
            DefaultGroupsSettings.DefaultGroups, DefaultGroupsSettings.DefaultGlobalBoolSettings, DefaultGroupsSettings.DefaultGlobalStringSettings,
            DefaultGroupsSettings.DefaultSignatureLevels, "TAService", this, this);

        public bool IsGuardianLicensed => new KeyedOptionsManager(Path.Combine(Folder, "Keys")).GetLocalKeysFromFile()
            .Any(key => (key.Options & (long)Trios.OptionalKeyBits.Guardian) != 0);

        // The keyed options as the program reads them from the key files, offline: no key, no option.
        public bool IsOptionKeysEnabled(long options) => new KeyedOptionsManager(Path.Combine(Folder, "Keys")).IsOptionKeysEnabled(options);
        public bool CanRunKeyedOptions(long options) => new KeyedOptionsManager(Path.Combine(Folder, "Keys")).CanRunKeyedOptions(KeyedOptionsManager.GenericInst, options);
        public string GetKeyedOptionsString() => throw new NotSupportedException();

        public IPreferences Prefs { get; }
        public IVariablesHandler VariablesHandler { get; }
        public IGuardian Guardian { get; set; }
        public IAppDoc ActiveDoc { get; set; }
        public string CurrentUserName => UserName;
        public bool IsCurrentUserInGroup(IGuardianGroup group) => group.Users?.Any(u => u.Name == CurrentUserName) == true;
        public List<IGuardianUser> UsersLinkedToCurrentUser(IGuardianGroup group) => new List<IGuardianUser>();
        public bool IsValidCredentials(string userName, string password) => userName == UserName && password == Password;

        public void NotifyDialog(NotificationLevel level, ushort code, string message, Exception e = null, bool addPleaseContactTA = false,
            bool waitForUserResponseIfNonUIThread = false, List<ushort> clearingCodes = null) => Notifications.Add(code + " " + message + " " + e);
        public void NotifyDialogWithRequest(NotificationLevel level, ushort code, string message, Exception e = null, bool addPleaseContactTA = false,
            bool waitForUserResponseIfNonUIThread = false, List<ushort> clearingCodes = null) => NotifyDialog(level, code, message, e);
        public void NotifyNoDialog(NotificationLevel level, ushort code, string message, Exception e = null, bool ensureControlVisible = false) => NotifyDialog(level, code, message, e);
        public void NotifyNoDialogDebug(string message, Exception e = null, bool ensureControlVisible = false) { }
        public bool NotificationDialogDisplayed => false;
        public void CloseDialog() { }
        public void ShowNext() { }
        public void ShowPrevious() { }

        public Form MainForm { get; set; }
        public UserLevels UserLevel => UserLevels.Administrator;
        public bool GuardianCanCalibrate => true;
        public IClientScheduler IdleScheduler { get; } = new Scheduler();
        public bool IsShuttingDown { get; set; }
        public bool InBatchAnalysis { get; set; }
        public bool InvokeRequiredForUI => false;
        public void BeginInvokeForUI(Delegate method, params object[] args) => method.DynamicInvoke(args);
        public void InvokeForUI(Delegate method, params object[] args) => method.DynamicInvoke(args);
        public TResult InvokeForUI<TResult>(Func<TResult> func) => func();
        public TResult BeginInvokeForUI<TResult>(Func<TResult> func) => func();
        public string GetCurrentUserName() => CurrentUserName;
        public AppType AppType => default(AppType);
        public void CloseApp() { }

        // The document window services: no windows here.
        public void Add(IAppDoc appDocument) { }
        public void Remove(IAppDoc appDocument) { }
        public IAppView ActiveView => null;
        public IAppDoc OnlineDoc { get; set; }
        public IAppDoc RunningDoc { get; set; }
        public bool IgnoreDocChange => false;
        public object AppNavigationBar => null;
        public bool IsDocumentDisplayed(IAppDoc document) => false;
        public IAppDocWindow CloseDocumentWindow(IAppDoc document) => null;
        public IApplicationPropertiesEdit Settings => null;
        public bool DumpWorkingSetOnNextIdle { get; set; }
        public void AddGraphView(IAppDoc document, List<Guid> zoneIds, IGraphAxisDefaultsCollection axisSettings) { }
        public IDocumentManager DocumentManager => null;
        public IDocumentsManager DocsManager => null;
        public bool IsDocumentLoaded(DocumentType type, string fileName, out IAppDoc loadedDocument) { loadedDocument = null; return false; }
        public void ScheduleAutoSave(int seconds = 60) { }
        public IAppDocWindow FindDocumentWindow(IAppDoc docToFind) => null;
        public void LoadFiles(DocumentType type, string[] fileNames) => throw new NotSupportedException();
        public List<IAppDoc> LoadFilesSynchronous(DocumentType type, string[] fileNames) => throw new NotSupportedException();
        public IAppDoc LoadFileSynchronous(DocumentType type, string fileName) => throw new NotSupportedException();
        public void LoadAndCloseThermalFiles(DocumentType type, string fileName) => throw new NotSupportedException();
        public bool SaveThermalFile(IAppDoc document) => throw new NotSupportedException();
        // A run's results document is saved, as the documents manager saves it, under its results' name.
        public bool SaveFile(IAppDoc document, bool raiseNotification) => document.SaveAs(((CalroVex.CommonComponents.ResultsHandler.IResultsDoc)document).Results.FullFileName);
        public List<IAppDoc> GetSelectedDocuments() => new List<IAppDoc>();
        public string CurrentContext { get; set; }
        public void SetContextTitle(string context, string title) { }
        public void TransformEx(string[] selectedFiles, string transformation) => throw new NotSupportedException();
        public object Create(object resultsFile, object instrument) => throw new NotSupportedException();
        public bool Loading => false;
        public bool IsUnderDefaultFolder(string directory) => false;
        public string DataDirectory => Folder;
        public bool ShowAndAllowNewSpreadsheetIfNotIdle { get; set; }

#pragma warning disable 67
        public event EventHandler ApplicationClosing;
        public event EventHandler UnitDisplayNamesChanged;
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<DocumentEventArgs> ActiveDocumentChanged;
        public event EventHandler<ClosedViewEventArgs> DocumentViewClosed;
        public event EventHandler<DocumentEventArgs> DocumentAdded;
        public event EventHandler<DocumentEventArgs> DocumentAboutToBeRemoved;
        public event EventHandler<EventArgs> FinishedLoading;
        public event EventHandler KeyedOptionsChanged;
#pragma warning restore 67
    }
}
