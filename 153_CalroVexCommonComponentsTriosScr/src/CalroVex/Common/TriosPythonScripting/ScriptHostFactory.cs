using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TANotificationCenter;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.TriosScripting;
using CalroVex.CommonComponents.TriosScripting.DebugUI;
using CalroVex.Utils;

namespace CalroVex.Common.TriosPythonScripting
{
	/// <summary>
	/// Class used to create <see cref="CalroVex.CommonComponents.TriosScripting.IPythonScriptHost"/> instances.
	/// </summary>
    public class ScriptHostFactory
    {
        #region Enums
        public enum PythonEnvironment
        {
            IronPython,
            CPython
        }
        #endregion

        #region Fields
		/// <summary>
		/// Holds the host returned by LastScriptsCreated; it is replaced on each RunScript or
		/// DebugScript call and set to null when the clear timer fires.
		/// </summary>
		static IPythonScriptHost _lastScript = null;
		/// <summary>
		/// Maps a script id to its host so a terminate request naming a thread can be matched to
		/// the script. Only the RunScriptString overloads add entries; Stop and Remove take them
		/// out. Access is not locked, so the observer callback and callers share it unguarded.
		/// </summary>
		private static Dictionary<string, IPythonScriptHost> _hostsById = new Dictionary<string, IPythonScriptHost>();
        #endregion

        #region Properties
		public static ScriptHostFactory.PythonEnvironment CurrentPythonEnvironment { get; set; }
        #endregion

        #region Methods

		/// <summary>
		/// Create a py script host using the currently
		/// selected implementation factory. The script
		/// file is NOT specified here.
		/// </summary>
		/// <param name="app">the hosting application</param>
		/// <returns>the new instance</returns>
        public static IPythonScriptHost CreateScriptHost(IScriptApp app)
        {
            // All three overloads switch the same way, so a new environment value has to be added
            // to each of them.
            switch (CurrentPythonEnvironment)
            {
                //NOTE: IronPython should not be used
                case PythonEnvironment.IronPython:
                    throw new NotSupportedException("Unknown python environment requested!");

                case PythonEnvironment.CPython:
                    return new PythonnetScriptHost(app);

                default:
                    throw new NotSupportedException("Unknown python environment requested!");
            }
        }

		/// <summary>
		/// Create a py script host using the currently
		/// selected implementation factory. The script
		/// file is specified here.
		/// </summary>
		/// <param name="app">the hosting application</param>
		/// <param name="filename">the file to be run</param>
		/// <returns>the new instance</returns>
        public static IPythonScriptHost CreateScriptHost(IScriptApp app, string filename)
        {
            switch (CurrentPythonEnvironment)
            {
                //NOTE: IronPython should not be used
                case PythonEnvironment.IronPython:
                    throw new NotSupportedException("Unknown python environment requested!");

                case PythonEnvironment.CPython:
                    return new PythonnetScriptHost(app, filename);

                default:
                    throw new NotSupportedException("Unknown python environment requested!");
            }
        }

		/// <summary>
		/// Create a py script host using the currently
		/// selected implementation factory. The script
		/// file is specified here, as well as the
		/// panels (controls) for viewing code, locals, etc
		/// while debugging is underway.
		/// </summary>
		/// <param name="app">the hosting application</param>
		/// <param name="scriptFileName">the file to be run</param>
		/// <param name="codeViewControl">the panel used for displaying code</param>
		/// <param name="localsControl">the panel used for displaying locals</param>
		/// <param name="outputControl">the panel to use for printed output</param>
		/// <returns>the new instance</returns>
		public static IPythonScriptHost CreateScriptHost(IScriptApp app, 
                                                        string scriptFileName, 
                                                        ICodeViewControl codeViewControl,
                                                        IScriptLocalControl localsControl,
                                                        IScriptOutputControl outputControl)
        {
            switch (CurrentPythonEnvironment)
            {
                //NOTE: IronPython should not be used
                case PythonEnvironment.IronPython:
                    throw new NotSupportedException("Unknown python environment requested!");

                case PythonEnvironment.CPython:
                return new PythonnetScriptHost(app, scriptFileName, codeViewControl, localsControl, outputControl);

                default:
                    throw new NotSupportedException("Unknown python environment requested!");
            }
        }

        /// <summary>
        /// The static constructor runs before the first use of the type. It sets CPython as the
        /// default and registers the terminate observer once per process.
        /// </summary>
        static ScriptHostFactory()
        {
            // Add an initial observer to notify a running
            // session to "stop".

            CurrentPythonEnvironment = ScriptHostFactory.PythonEnvironment.CPython;
            NotificationCenter.Manager.addObserver("NC_SESSION_TERMINATE_REQUEST", new Action<INotification>(notification =>
            {
                // Reads "thread_name" without checking it exists, so a notification without that
                // key throws inside the observer.
                string threadName = notification.info["thread_name"];
                string name = "";
                foreach (string id in _hostsById.Keys)
                {
                    // This is a substring match. The first id found anywhere in the thread name
                    // wins, so an id that is contained in another id can select the wrong script.
                    // Dictionary order decides which one is found first.
                    if (threadName.Contains(id))
                    {
                        name = id;
                        break;
                    }
                }
                // An empty name means no tracked script matched, and nothing is stopped.
                if (name != "")
                    Stop(name);
            }
            ));
        }


		/// <summary>
		/// run a script. The name will be queried
		/// using a dialog, and if successfull the
		/// script will be executed.
		/// </summary>
		/// <param name="app">the hosting application</param>
		/// <param name="varDict">initial string name value pairs
        ///                          for the script</param>
		/// <returns>a reference to the script host</returns>
        public static IPythonScriptHost RunScript(IMainApp app, Dictionary<string, object> varDict = null)
        {
           // queryScriptFile returns null when the dialog is cancelled; then nothing is run and
           // null is returned.
           string scriptFileName = queryScriptFile(app.MainForm);
           if (scriptFileName == null)
               return null;
           return RunScript(app, scriptFileName, varDict, null);
        }

		/// <summary>
		/// run a script but don't ask for the name.
		/// </summary>
		/// <param name="app">the hosting application</param>
		/// <param name="scriptFileName">the name of the script</param>
		/// <param name="varDict">initial string name value pairs
        ///                          for the script</param>
		/// <returns>a reference to the script host</returns>
        public static IPythonScriptHost RunScript(IMainApp app, 
                                                string scriptFileName, 
                                                Dictionary<string, object> varDict = null, 
                                                object stateChangeHandler = null)
        {
            // Hosts made here are not added to _hostsById, so terminate requests and Stop cannot
            // reach them by id.
            IPythonScriptHost script = CreateScriptHost(app as IScriptApp, scriptFileName);

            IScriptApp scriptApp = app as IScriptApp;
            IScriptOutputControl outputControl = scriptApp.ScriptHandler.ScriptToolWindowProvider.ScriptOutput;
            Trace.WriteLine("RunScript(): " + scriptFileName);

            // Blocks the calling thread in 2-second steps until the output window exists. On the
            // UI thread this can wait forever if the window is created by that same thread.
            while (outputControl == null)
            {
                Console.WriteLine("Sleep for 2 seconds while waiting for ScriptOutputWIndow.");
                System.Threading.Thread.Sleep(2000);
                outputControl = scriptApp.ScriptHandler.ScriptToolWindowProvider.ScriptOutput;
            }

            script.SetOutPut(outputControl);
            script.AddVariables(varDict);
            // The handler is typed as object, so only an EventHandler<ScriptDebugState> is
            // attached; any other type is ignored without error.
            if (stateChangeHandler != null && stateChangeHandler is EventHandler<ScriptDebugState>)
            {
                script.RunStateChanged += (stateChangeHandler as EventHandler<ScriptDebugState>);
            }
			
			// Assigning here disposes any pending clear timer, so a new run is not wiped out by
			// the previous run's timer.
			LastScriptsCreated = script;
			

            // Output, variables and handlers are all wired before Execute, so nothing the script
            // produces early is lost.
            script.Execute();
            return script;
        }

        /// <summary>
        /// One-shot timer created by StartClearTimer. Assigning LastScriptsCreated disposes it, but
        /// the property keeps the disposed reference.
        /// </summary>
        public static System.Threading.Timer ClearLastRunTimer { get; set; }

		/// <summary>
		/// gets or sets whether or not the LastScriptsCreated
		/// will continue to have the last ScriptHost created
		/// by this factory, else it is set to null.
		/// </summary>
		public static IPythonScriptHost LastScriptsCreated
		{
			get
			{
				return _lastScript;
			}
			// Every assignment, including the timer's own null write, disposes the current timer
			// before storing the value.
			set
			{
				if (ClearLastRunTimer != null)
				{
					ClearLastRunTimer.Dispose();
				}
				
				_lastScript = value;
			}
		}
		
		
		/// <summary>
		///  Start a Timer that will re-set the last script run
		///  controlled by this factory, which makes the properties panel
		///  unable to access the elements populated by the script.
		///  In that case, variables might need to be read from file.
		/// </summary>
        public static void StartClearTimer()
        {
            if (ClearLastRunTimer != null)
            {
                ClearLastRunTimer.Dispose();
            }
            // Fires once, 5 s (5000 ms) later; a period of 0 disables repeating. Calling this
            // again disposes the old timer, which restarts the countdown.
            ClearLastRunTimer = new System.Threading.Timer(ClearLastRunTimer_Tick, null, (int)(TimeSpan.FromSeconds(5.0).TotalMilliseconds), 0);
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread.
        /// </summary>
        private static void ClearLastRunTimer_Tick(object state)
        {
            LastScriptsCreated = null;
        }

		/// <summary>
		/// Run a script given the source code only,
		/// and not the script file name. Use this
		/// method to create script hosts that won't
		/// be associated to a file.
		/// 
		/// note: The script will be run silently, without the Trios debug UI.
		/// </summary>
		/// <param name="scriptSourceString">the source code to run as a script</param>
		/// <returns>a script host used to run the code</returns>
        public static IPythonScriptHost RunScriptString(string scriptSourceString, string fileName = null)
        {
            // Uses the global MainApp.App and a hard cast, so an app that is not an IScriptApp
            // throws InvalidCastException.
            IScriptApp scriptApp = (IScriptApp)MainApp.App;
            IPythonScriptHost host = CreateScriptHost(scriptApp);
            if (fileName != null)
            {
                host.FileName = fileName;
            }
            scriptApp.AddDefaultVariables(host);
            // The cast assumes CreateScriptHost built a PythonnetScriptHost, which holds while
            // only CPython is supported. Registering before RunScriptString lets a terminate
            // request find the script while it runs; a repeated ScriptId overwrites the older
            // entry.
            _hostsById[((PythonnetScriptHost)host).ScriptId] = host;
            host.RunScriptString(scriptSourceString);
            return host;
        }

        public static IPythonScriptHost RunScriptString(IMainApp app, string name, string scriptSourceString)
        {
            IScriptApp scriptApp = (IScriptApp)app;
            IPythonScriptHost host = CreateScriptHost(scriptApp);
            

            // Makes this host the one the shared status indicator reports on, replacing whichever
            // host it showed before.
            var scriptStatus = ScriptStatusIndicator.Instance();
            scriptStatus.Host = host;

            scriptApp.AddDefaultVariables(host);
            // The name is set after AddDefaultVariables, unlike the other overload, and becomes
            // the value FileFromThreadName returns.
            host.FileName = name;
            _hostsById[((PythonnetScriptHost)host).ScriptId] = host;
            host.RunScriptString(scriptSourceString);
            return host;
        }

        public static void Stop(string scriptWithId)
        {
            IPythonScriptHost host;
            // An id that is not tracked is ignored. Stop(true) runs before the entry is removed,
            // so if it throws the entry stays.
            if (_hostsById.TryGetValue(scriptWithId, out host))
            {
                host.Stop(true);
                _hostsById.Remove(scriptWithId);
            }
        }

        /// <summary>
        /// Only forgets the host and does not stop it.
        /// </summary>
        public static void Remove(string scriptWithId)
        {
            _hostsById.Remove(scriptWithId);
        }

        public static List<string> Running()
        {
            return new List<string>(_hostsById.Keys);
        }

        public static bool IsRunning
        {
            get
            {
                // The null check never fails, since the field is initialised and never reassigned.
                return(_hostsById != null &&
                        _hostsById.Keys.Count > 0);
            }
        }

        /// <summary>
        /// Uses the same first-substring match as the terminate observer. Returns an empty string
        /// when nothing matches.
        /// </summary>
        public static string FileFromThreadName(string threadName)
        {
            foreach (string id in _hostsById.Keys)
            {
                if (threadName.Contains(id))
                {
                    return _hostsById[id].FileName;
                }
            }
            return string.Empty;
        }

		/// <summary>
		/// Run a script using the debug panels; uses
		/// a file selection dialog to choose the script.
		/// </summary>
		/// <param name="app">the hosting application</param>
		/// <param name="varDict"> A dictionary to be added to the global scope of the script</param>
		/// <returns>a reference the newly created script host</returns>
        public static IPythonScriptHost DebugScript(IMainApp app, Dictionary<string, object> varDict = null)
        {
            // A cancelled dialog gives null, and File.Exists(null) is false, so null is returned.
            return DebugScript(app, queryScriptFile(app.MainForm), varDict);
        }

		/// <summary>
		/// Run a script using the debug panels.
		/// </summary>
		/// <param name="app">the hosting application</param>
		/// <param name="varDict"> A dictionary to be added to the global scope of the script</param>
		/// <returns>a reference the newly created script host</returns>
        public static IPythonScriptHost DebugScript(IMainApp app, string scriptFileName, Dictionary<string, object> varDict = null)
        {
            IPythonScriptHost script = null;
            // Returns null without any message when the file is missing or the app is not an
            // IScriptApp. Unlike RunScript, the output panel may be null here, because there is no
            // wait.
            if (File.Exists(scriptFileName) &&
                app is IScriptApp)
            {
                ICodeViewControl codeViewControl = (app as IScriptApp).ScriptHandler.ScriptToolWindowProvider.ScriptViewer;
                IScriptLocalControl localsControl = (app as IScriptApp).ScriptHandler.ScriptToolWindowProvider.ScriptLocals;
                IScriptOutputControl outputControl = (app as IScriptApp).ScriptHandler.ScriptToolWindowProvider.ScriptOutput;
                script = CreateScriptHost(app as IScriptApp, scriptFileName, codeViewControl, localsControl, outputControl);
                
                script.AddVariables(varDict);
                LastScriptsCreated = script;
                script.Execute();
                // The clear timer is started only for debug runs, so LastScriptsCreated is reset 5
                // s after Execute returns.
                StartClearTimer();
            }
            return script;

        }
        #endregion

        #region Privates
          private static string queryScriptFile(Form parentForm)
          {
              using (var dlg = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog()))
              {
                  // Show the Dialog.
                  // If the user clicked OK in the dialog and
                  // a .py file was selected, return its name.
                  var dialogResult = dlg.ShowDialog(frm =>
                  {
                      frm.InitialDirectory = MainApp.App.Prefs.UserPath;
                      frm.Filter = "python files (*.py)|*.py|All files (*.*)|*.*";
                      frm.FilterIndex = 1;
                      frm.CheckFileExists = true;
                      frm.RestoreDirectory = true;
                  }, (result, frm) => frm.FileName,
                  () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                            .Get<ICommon_TriosPythonScripting_ModalDialogDefaultResultProvider>()
                            .Common_TriosPythonScripting_ScriptHostFactory_PromptQueryScriptFile());

                  // Item2 is the file name taken from the dialog; it is used only when the result
                  // is OK, otherwise null.
                  return (dialogResult.Item1 == System.Windows.Forms.DialogResult.OK) ? dialogResult.Item2 : null;
              }
          }
        #endregion
    }
}
