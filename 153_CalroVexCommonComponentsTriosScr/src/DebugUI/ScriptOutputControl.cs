/*
 * Collects script text output and script-host notifications into one multiline text box with
 * toolbar toggles, clear and save. The constructor registers notification observers: start,
 * terminate, exception and abort messages are always formatted, while the observer registered
 * under "*" writes only when notifications are toggled on. StdOutText, StdErrText and every
 * handler funnel into writeToText, which appends a carriage return and marshals the append onto
 * the UI thread when required. Because writeToText itself checks bLogEnabled, turning logging off
 * silences notifications as well as stream text.
 */
using System;
using System.IO;
using System.Windows.Forms;
using TANotificationCenter;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk;
using static CalroVex.Utils.MainApp;
using CalroVex.Utils;
using CalroVex.Common.TriosPythonScripting;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.CommonComponents.ResultsHandler;
using System.Threading;

namespace CalroVex.CommonComponents.TriosScripting.DebugUI
{
    public partial class ScriptOutputControl : DockCntrlBase, IScriptOutputControl, IScriptTool, ITextOutSinkHelper
    {
        public const string KeyStr = "ScriptOutputControl";
        private bool bShowNotify;
        /// <summary>
        /// Starts true to match the designer's initial Checked state of enableLogBtn.
        /// </summary>
        private bool bLogEnabled = true;
    
        public ScriptOutputControl() : base(KeyStr)
        {

            InitializeComponent();
            DisposeOnToolWindowClosed = false;
            setupView();
            // Syncs both toolbar buttons with the two flags before any output arrives.
            updateUI();
            setupNotifications();
        }
            
        private void setupView()
        {
            Title = "Script Output";
            ImageName = "scroll_information";
        }
        private void setupNotifications()
        {
            NotificationCenter.Manager.addObserver("*", notifyHandler);

            NotificationCenter.Manager.addObserver("SH_ABOUTTOSTART", sh_notifyHandler);
            NotificationCenter.Manager.addObserver("SH_ABOUTTOTERMINATE", sh_notifyHandler);
            NotificationCenter.Manager.addObserver("SH_EXCEPTION", sh_exception);
            NotificationCenter.Manager.addObserver("SH_ERRORABORT", sh_errorabort);
        }
        private void sh_notifyHandler(INotification note)
        {
            if (note != null && note.sender is IPythonScriptHost)
            {
                string filename = (note.sender as IPythonScriptHost).FileName;
                string msg;
                // For a host whose FileName is "a.py", SH_ABOUTTOTERMINATE gives "Script complete
                // : a.py", SH_ABOUTTOSTART gives "Script start : a.py", and any other name gives
                // "NAME: a.py".
                if (note.name == "SH_ABOUTTOTERMINATE")
                    msg = $"Script complete : {filename}";
                else if (note.name == "SH_ABOUTTOSTART")
                    msg = $"Script start : {filename}";
                else
                    msg = note.name + ": " + filename;
                writeToText(msg + "\r\n");
            }
        }
        private void sh_errorabort(INotification note)
        {
            writeToText("\r\nAbortMessage: " + ProxyHelpers.BuildNotificationDictString(note) + "\r\n");
        }
        private void sh_exception(INotification note)
        {
            if (note != null && note.name == "SH_EXCEPTION" && note.sender is IPythonScriptHost)
            {
                string filename = (note.sender as IPythonScriptHost).FileName;
                string msg = "Exception: " + filename;
                writeToText(msg + "\r\n");
                // Parses as (note.infoEx is null) is false, so the lookup runs only when infoEx
                // exists and holds an "Exception" entry.
                if (note.infoEx is null is false && note.infoEx.ContainsKey("Exception"))
                {
                    Exception ex = (Exception)note.infoEx["Exception"];
                    if (ex != null)
                    {
                        writeToText(ex.Message + "\r\n");
                    }
                }
            }
        }
        private void notifyHandler(INotification note)
        {
            if (bShowNotify)
            {
                string msg;

                if (note == null)
                {
                    msg = "NOTIFICATION_NULL";
                }
                else
                {
                    msg = note.name + " : " + ProxyHelpers.BuildNotificationDictString(note);
                }
                writeToText(msg + "\r\n");
            }
        }

        public void RunStateChanged(ScriptDebugState newState)
        {
            this.BeginInvoke((MethodInvoker)delegate () { runStateChangedUI(newState); });
        }
        public void LineChanged(int linenumber)
        {

        }

        public IPythonScriptHost Host { get; set; }

        private void onToggleLog(object sender, EventArgs e)
        {
            // Each toggle flips its flag and then refreshes the Checked state of the buttons
            // through updateUI.
            bLogEnabled = !bLogEnabled;
            updateUI();
        }

        private void onShowNotifications(object sender, EventArgs e)
        {
            bShowNotify = !bShowNotify;
            updateUI();
        }

        private void onSaveLog(object sender, EventArgs e)
        {
            string fileName = "untitled.txt";
            if (Host != null)
            {
                // The suggested name reuses the script path with a txt extension, so "C:\s\run.py"
                // becomes "C:\s\run.txt"; without a host it stays "untitled.txt".
                fileName = Path.ChangeExtension(Host.FileName,"txt");
            }

            using var dialogWrapper = DialogWrapper.CreateFromCommonDialog(new SaveFileDialog());

            // The first delegate configures the dialog, the second takes the chosen name from it,
            // and the third supplies a name from the modal dialog default result provider instead.
            var (result, outFileName) = dialogWrapper.ShowDialog(
                dialog =>
                {
                    dialog.Filter = "Text File | *.txt";
                    dialog.FileName = fileName;
                },
                (res, dialog) => dialog.FileName,
                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_TriosPythonScripting_ModalDialogDefaultResultProvider>().CommonComponents_TriosScripting_DebugUI_ScriptOutputControl_GetLogFileName(fileName));
            
            // The file is written only on OK, and File.WriteAllText replaces any existing file.
            if (result == DialogResult.OK)
            {
                string s = outputTextBox.Text;
                File.WriteAllText(outFileName, s);
            }
        }

        private void onClearLog(object sender, EventArgs e)
        {
            outputTextBox.Text = "";
        }

        /// <summary>
        /// interface method from ITextOutSinkHelper - from thunk interpreter
        /// </summary>
        public void StdOutText(string s)
        {
            if (bLogEnabled)
            {
                writeToText(s);
            }
        }

        /// <summary>
        /// interface method from ITextOutSinkHelper - from thunk interpretter
        /// </summary>
        public void StdErrText(string s)
        {
            if (bLogEnabled)
            {
                // Bare line feeds are widened to CR LF so the multiline text box breaks lines, as
                // in "x\ny" becoming "x\r\ny".
                s = s.Replace("\n", "\r\n");
                writeToText(s);
            }
        }
        public void FlushStream()
        {
        }

        private void writeToText(string s)
        {
            // Every write gains a trailing carriage return, so "abc\r\n" is appended as
            // "abc\r\n\r".
            s += "\r";
            
            if (bLogEnabled)
            {
                // Off the UI thread, the caller pauses 10 ms and then queues the append; on the UI
                // thread the text is appended directly.
                if (App.InvokeRequiredForUI)
                {
                    Thread.Sleep(10);
                    ProxyHelpers.BeginInvokeForUIRtn((Action)delegate() 
                    {
                        outputTextBox.AppendText(s);
                    });

                }
                else
                    outputTextBox.AppendText(s);
                
            }
        }

#region UI Update
        private void onTick(object sender, EventArgs e)
        {
        }
        private void updateUI()
        {
            enableLogBtn.Checked = bLogEnabled;
            notifyBtn.Checked = bShowNotify;
        }
        private void runStateChangedUI(ScriptDebugState newState)
        {
        }
        #endregion


    }
}
