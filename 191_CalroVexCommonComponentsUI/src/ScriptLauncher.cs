/*
 * Starts one script at a time from a .py or .tpy file and follows it until it finishes. RunScript
 * checks licensing and whether a host is already tracked, saves an open dirty copy of the file,
 * obtains Python source and hands it to ScriptHostFactory. Block files are converted to Python in
 * a hidden browser. The host's run-state events disable the UI when the script starts running.
 * When it finishes, they re-enable the UI, drop the tracked host and optionally close the
 * application. The host field is the shared state: while it is non-null, CanStart is false.
 */
namespace CalroVex.CommonComponents.UI
{
    using System;
    using System.Windows.Forms;
    using System.Threading.Tasks;
    using System.IO;
    using System.Runtime;

    using CefSharp;
    using CefSharp.OffScreen;
    using CalroVex.Utils;
    using CalroVex.Common.TriosPythonScripting;
    using CalroVex.CommonComponents.TriosScripting;
    using CalroVex.CommonComponents.ApplicationSupport;
    using CalroVex.Common.VisualMethodBuilder.Properties;

    // This is our "singleton" class for launching scripts.  It does several "Instance" type things.  It can run a script and
    // keeps track of it until it ends.   Only one script may be running at a time until TRIOS supports concurrent scripting.
    public class ScriptLauncher
    {
        /// <summary>
        /// Created on the first Instance call and reused afterwards; the constructor is protected,
        /// so outside code goes through Instance.
        /// </summary>
        private static ScriptLauncher _instance;
        IPythonScriptHost host;

        public static ScriptLauncher Instance()
        {
            if (_instance == null) _instance = new ScriptLauncher();
            return _instance;
        }

        protected ScriptLauncher()
        {
            DebugState = ScriptDebugState.NotStarted;
        }

        /// <summary>
        /// Set by each RunScript call and read when the tracked host finishes.
        /// </summary>
        private bool ExitTRIOSOnFinish { get; set; }

        public bool CanStart
        {
            get { return host == null; }
        }

        public ScriptDebugState DebugState { get; set; }


        // Run the script programmatically from the file passed.  Source code can be generated if necessary from tpy.
        public bool RunScript(string scriptFileName, bool allowMultiple = false, bool exitTRIOSOnFinish = false, bool suppressLicenseChecks = false)
        {
            // Checked here because Autopilot uses this class otherwise so we need this to not stop it, which was the case before
            if (!suppressLicenseChecks && !ScriptDocMgr.CanRun)
            {
                ScriptDocMgr.ShowNotLicensed();
                return false;
            }

            // With allowMultiple, the new host replaces the tracked one. When the replaced host
            // later finishes, Host_RunStateChanged only unsubscribes from it.
            if (!CanStart && !allowMultiple)
            {
                TAMessageBox.Show(Resources.AutoPilot_cannotStartScript, "CalroVex TRIOS", MessageBoxIcon.Information, "");
                return false;
            }

            // Possibly save a loaded script
            saveScriptIfLoaded(scriptFileName);

            string source;

            // Ext could be tpy for blocks!
            var ext = Path.GetExtension(scriptFileName);
            // Lower-casing makes the match case-insensitive: "Method.TPY" yields ".tpy". A name
            // with no extension yields an empty string and falls to the default branch, which runs
            // an empty script.
            ext = ext.ToLowerInvariant();

            switch (ext)
            {
                case ".tpy":
                    // The conversion runs behind a wait dialog. The lambda returns null when
                    // TryGeneratePythonSource fails, and the check below rejects that as a corrupt
                    // script.
                    source = GeneralUI.AsyncExecutionDialog.ShowDialogAndWait(
                        () => TryGeneratePythonSource(scriptFileName, out source) ? source : null,
                        Resources.Loading,
                        Resources.PleaseWait);

                    if (source == null)
                    {
                        TAMessageBox.Show(Resources.AutoPilot_CorruptScript, "CalroVex TRIOS", MessageBoxIcon.Error, "");
                        return false;
                    }

                    break;

                case ".py":
                    source = File.ReadAllText(scriptFileName);
                    break;

                default:
                    source = string.Empty;
                    break;
            }

            ExitTRIOSOnFinish = exitTRIOSOnFinish;
            // The handler is attached to the new host; its Running and Finished states drive
            // doStartScript and doCleanUp.
            host = ScriptHostFactory.RunScriptString(source, scriptFileName);
            host.RunStateChanged += Host_RunStateChanged;
            return true;
        }

        /// <summary>
        /// Only a file already open in the document manager with unsaved changes is saved, so the
        /// script runs the latest edits.
        /// </summary>
        private void saveScriptIfLoaded(string scriptFileName)
        {
            var doc = ScriptDocMgr.Find(scriptFileName);
            if (doc != null && doc.Dirty)
                ((IAppDocEx)doc).Save(null);
        }

        private void Host_RunStateChanged(object sender, ScriptDebugState e)
        {
            DebugState = e;

            if (DebugState == ScriptDebugState.Running)
                doStartScript();
            else if (DebugState == ScriptDebugState.Finished)
            {
                // A host replaced by a newer one only detaches itself; the tracked host stays.
                if (sender != null && !ReferenceEquals(sender, host))
                {
                    var finishedHost = sender as IPythonScriptHost;
                    if (finishedHost != null)
                        finishedHost.RunStateChanged -= Host_RunStateChanged;
                    return;
                }

                doCleanUp();

                if (ExitTRIOSOnFinish)
                {
                    MainApp.App.CloseApp();
                }
            }
        }

        private void doStartScript()
        {
            if (ScriptDocMgr.DisableUI)
            {
                var mi = new MenuItemWrapper("ScriptDisableUI");
                MainApp.App.InvokeForUI(() => ApplicationHelper.CommandConsumer.HandleCmd(mi));
            }
        }

        /// <summary>
        /// Re-enables the UI if it was disabled at start, then detaches from the host and clears
        /// it, which makes CanStart true again.
        /// </summary>
        private void doCleanUp()
        {
            if (ScriptDocMgr.DisableUI)
            {
                var mi = new MenuItemWrapper("ScriptEnableUI");
                MainApp.App.InvokeForUI(() => ApplicationHelper.CommandConsumer.HandleCmd(mi));
            }

            host.RunStateChanged -= Host_RunStateChanged;
            host = null;
            DebugState = ScriptDebugState.NotStarted;
        }

        private bool TryGeneratePythonSource(string tpyFilePath, out string source)
        {
            var blocklyXml = LoadBlocklyXml(tpyFilePath);
            // The browser is built with automaticallyCreateBrowser false, so the
            // LoadingStateChanged handler is attached before CreateBrowser starts loading the
            // page. The using disposes the browser once the result has been read.
            using (var cefBrowser = BlocklyCopySingleton.CreateAndInitializeWebBrowser<ChromiumWebBrowser>(() => { }, path => new ChromiumWebBrowser(path, automaticallyCreateBrowser: false)))
            {
                TaskCompletionSource<string> tcs = new TaskCompletionSource<string>();
                // When loading ends, the file's XML is passed to loadXML and then toPython() is
                // evaluated. The Python text, or any failure as an exception, is stored in the
                // task.
                cefBrowser.LoadingStateChanged += async (_, parms) =>
                {
                    if (parms.IsLoading == false)
                    {
                        try
                        {
                            var response = await cefBrowser.EvaluateScriptAsync("loadXML", blocklyXml).ConfigureAwait(false);
                            if (response.Success)
                            {
                                response = await cefBrowser.EvaluateScriptAsync("toPython()").ConfigureAwait(false);
                                if (response.Success)
                                {
                                    tcs.SetResult(response.Result?.ToString() ?? "null");
                                }
                                else
                                {
                                    throw new Exception($"Failed to execute the javascript function toPython: {response.Message}");
                                }
                            }
                            else
                            {
                                throw new Exception($"Failed to execute the javascript function loadXML: {response.Message}");
                            }
                        }
                        catch (Exception exception)
                        {
                            tcs.SetException(exception);

                        }
                    }
                };
                cefBrowser.CreateBrowser();
                try
                {
                    // Blocks until the handler completes the task. An exception stored there is
                    // rethrown by Result and becomes a debug notification, a null source and a
                    // false return.
                    source = tcs.Task.Result;
                    return true;
                }
                catch (Exception e)
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to load the blockly xml into the headless browser", e);
                    source = null;
                    return false;
                }
            }
        }

        private static string LoadBlocklyXml(string tpyFilePath)
        {
            using (StreamReader sr = new StreamReader(tpyFilePath))
            {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Read from the main application through its IScriptApp interface each time it is used.
        /// </summary>
        protected IScriptDocumentManager ScriptDocMgr
        {
            get
            {
                return (MainApp.App as IScriptApp).ScriptDocManager;
            }
        }
    }
}
