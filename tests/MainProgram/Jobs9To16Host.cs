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
    /// In the place of the main program's application object (066 EuphylliaAppWrap, which Mono cannot
    /// load: its IPdfPrinter members take WPF types) as MainApp.App, for jobs 9 to 16: preferences, the
    /// variables handler and the idle scheduler made as EuphylliaAppWrap makes them, the Guardian made
    /// as the program's Main makes it, unlicensed (no key passes), with this host as the sign-in
    /// service that resolves the user and checks a signer's password, and the notifications it is sent.
    /// </summary>
    public sealed class Jobs9To16Host : IMainApp, IVariablesApp, INotifyable2, IGuardianUserResolver, IGuardianLicensing, IDisposable
    {
        public const string UserName = "LAB\\analyst";
        public const string Password = "pass-1";
        public readonly List<string> Notifications = new List<string>();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "jobs9to16" + Guid.NewGuid().ToString("N"));

        public Jobs9To16Host()
        {
            Directory.CreateDirectory(Folder);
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

        public bool IsGuardianLicensed => false;
        public IPreferences Prefs { get; }
        public IVariablesHandler VariablesHandler { get; }
        public IGuardian Guardian { get; set; }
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

        public Form MainForm => null;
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

#pragma warning disable 67
        public event EventHandler ApplicationClosing;
        public event EventHandler UnitDisplayNamesChanged;
        public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore 67
    }
}
