using System;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Utils;

namespace QuadaRio
{
    /// <summary>
    /// The main application (MainApp.App) of a program that runs without the main program, as the
    /// connection manager's instrument view and the navigator launcher do: the form it shows and
    /// that form's UI thread. It has no preferences, guardian or idle scheduler.
    /// </summary>
    internal sealed class StandaloneApp : IMainApp
    {
        /// <summary>The form the program shows; until it has one, a hidden form that owns its message boxes.</summary>
        public Form MainForm { get; set; } = new Form();
        public IPreferences Prefs => null;
        public UserLevels UserLevel => UserLevels.Normal;
        public IGuardian Guardian { get; set; }
        public bool GuardianCanCalibrate => true;
        public IClientScheduler IdleScheduler => null;
        public bool IsShuttingDown { get; set; }
        public bool InBatchAnalysis { get; set; }
        public AppType AppType => AppType.Other;

        public bool InvokeRequiredForUI => MainForm != null && !MainForm.IsDisposed && MainForm.InvokeRequired;

        public void BeginInvokeForUI(Delegate method, params object[] args) => MainForm.BeginInvoke(method, args);

        public void InvokeForUI(Delegate method, params object[] args) => MainForm.Invoke(method, args);

        public TResult InvokeForUI<TResult>(Func<TResult> func) => InvokeRequiredForUI ? (TResult)MainForm.Invoke(func) : func();

        public TResult BeginInvokeForUI<TResult>(Func<TResult> func) => InvokeForUI(func);

        public string GetCurrentUserName() => Environment.UserName;

        public void CloseApp() => MainForm?.Close();

        public event EventHandler ApplicationClosing;
    }
}
