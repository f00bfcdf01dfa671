/*
 * Declares the application host that gives access to the main WinForms form, preferences, user
 * level, guardian and idle scheduler. It also holds shutdown and batch-analysis flags and an
 * ApplicationClosing event. UI-thread calls come in Delegate-with-arguments and generic Func
 * forms, and InvokeRequiredForUI can be checked first.
 */
using System;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.Utils
{
  public interface IMainApp
  {
    Form MainForm { get; }
    IPreferences Prefs { get; }
    UserLevels UserLevel { get; }
    IGuardian Guardian { get; set; }
    bool GuardianCanCalibrate { get; }
    IClientScheduler IdleScheduler { get; }

    bool IsShuttingDown { get; set; }

    bool InBatchAnalysis { get; set; }

    bool InvokeRequiredForUI { get; }

    void BeginInvokeForUI(Delegate method, params object[] args);
    void InvokeForUI(Delegate method, params object[] args);
    TResult InvokeForUI<TResult>(Func<TResult> func);
    TResult BeginInvokeForUI<TResult>(Func<TResult> func);

    string GetCurrentUserName();

    AppType AppType { get; }

    void CloseApp();

    event EventHandler ApplicationClosing;
  }
}
