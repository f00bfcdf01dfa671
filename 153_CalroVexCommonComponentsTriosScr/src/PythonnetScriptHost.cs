using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Diagnostics;
using Microsoft.Win32;
//
using CalroVex.Utils;
using CalroVex.Common.TriosPythonScripting;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
//
using Python.Runtime;
using TANotificationCenter;
using RequestCenter;
using CalroVex.Common.RenmeDor.PyThunk;

namespace CalroVex.CommonComponents.TriosScripting
{
    using ScriptHost = PythonnetScriptHost;

    public class PythonnetScriptHost :
        IPythonScriptHost
    {
        /// <summary>
        /// Produces the random alphabetic id each host uses as its ScriptId, its Python module name
        /// and its thread name suffix.
        /// </summary>
        private class ScriptIdGenerator
        {
            private static List<char> _characters;
            private static readonly Random _random = new Random();

            /// <summary>
            /// The alphabet is built once per process: 26 upper-case then 26 lower-case letters, so
            /// Generate draws from 52 symbols.
            /// </summary>
            static ScriptIdGenerator()
            {
                _characters = new List<char>();
                for (int c = 'A'; c <= 'Z'; c++)
                {
                    _characters.Add((char)c);
                }
                for (int c = 'a'; c <= 'z'; c++)
                {
                    _characters.Add((char)c);
                }
            }

            public static string Generate(int length)
            {
                // Picks random letters so that the ids of different scripts do not overlap
                StringBuilder sb = new StringBuilder(length);
                // System.Random is not thread-safe, so every draw from the shared instance happens
                // under this lock; two hosts built on different threads could otherwise corrupt
                // its state.
                lock (_random)
                {
                    for (int i = 0; i < length; ++i)
                    {
                        // The upper bound of Next is exclusive, so index ranges over 0..51 and
                        // every letter can be picked. With length 10 there are 52^10 possible ids,
                        // but nothing here checks for a repeat.
                        int index = _random.Next(0, _characters.Count);
                        char firstChar = _characters[index];
                        sb.Append(firstChar);
                    }
                }
                return sb.ToString();
            }
        }

        private readonly Guid _ta_script_id = Guid.NewGuid();
        /// <summary>
        /// The id contains only ASCII letters, so it can be used unchanged as a Python module name
        /// and inside the single-quoted ta_script_id literal that runScriptString prepends to the
        /// script.
        /// </summary>
        private readonly string _script_id_as_string = ScriptIdGenerator.Generate(10);

        /// <summary>
        /// Guards the debug state, file name, current line, locals, output buffer and breakpoint
        /// list. Resume and Step also use it as the monitor they pulse.
        /// </summary>
        private object lockObj = new object();

        private Thread _pythonThread;
        // Instance variables used for access within threads.
        // Accesses to them must be protected via critical sections, otherwise
        // we would end up with data race conditions.
        // These variables could have been protected directly without using getters
        // and setters, but using getters and setters allows us to protect access to them
        // via critical section more transparently.
        private IScriptApp _scriptApp;
        private int _currLine;
        private ScriptDebugState _debugState;
        private string _fileName;
        private bool _buildLocals;
        private Dictionary<string, string> _locals;
        //
        private List<int> _breakPoints = new List<int>();
        /// <summary>
        /// Breakpoint files hold line numbers joined by this character, for example "3,17,42".
        /// </summary>
        private const char _breakPointFileSeperator = ',';
        private string _breakPointFileName = "";
        /// <summary>
        /// The breakpoint file sits beside the script: "run.py" is stored as "run.py.bkp".
        /// </summary>
        private const string breakPointFileExt = ".bkp";

        // Pipeline references (trace comes from output via the thread)
        private StringBuilder _sbOutput = new StringBuilder();
        private StringBuilder _sbTrace = new StringBuilder();

        //
        private ICodeViewControl _codeViewControl;
        private IScriptLocalControl _localsControl;
        private IScriptOutputControl _outputControl;

        //
        private volatile bool _stopped;

        //
        private Dictionary<string, object> _variableDictonary = new Dictionary<string, object>();

        //
        public PythonnetScriptHost(IScriptApp app)
        {
            _scriptApp = app;
            // This setter takes lockObj and notifies observers. No controls are attached yet, so
            // only RunStateChanged subscribers hear this first Idle.
            DebugState = ScriptDebugState.Idle;
            ConsoleTrace = false;
            // A new host counts as stopped, so a Stop call before any run returns at once without
            // posting notifications or touching the thread.
            _stopped = true;
        }

        public PythonnetScriptHost(IScriptApp app, string fileName) :
            this(app)
        {
            // A missing script is recorded as a state rather than an exception, so the host can
            // still be created and shown.
            DebugState = System.IO.File.Exists(fileName) ? ScriptDebugState.Idle : ScriptDebugState.ErrorMissingFile;
            FileName = fileName;
        }

        public PythonnetScriptHost(IScriptApp app, string fileName, ICodeViewControl codeViewControl, IScriptLocalControl localsControl, IScriptOutputControl outputControl) :
            this(app, fileName)
        {
            // The controls are attached before the breakpoints are loaded. loadBreakPointFile also
            // needs FileName, which the chained constructor has already set.
            initControls(codeViewControl, localsControl, outputControl);
            loadBreakPointFile();
        }

        // thread
        private void runScriptFile(string fileName)
        {
        }

        // host sets when thread has stopped (after a main app request or error)
        public bool Stop(bool abort = false)
        {
            Thread abortThread = null;
            lock (lockObj)
            {
                // Stop runs both from the application and from the end of the script thread, so a
                // second call is a no-op. Only the first caller posts SH_ABOUTTOTERMINATE and
                // clears the thread.
                if (_stopped)
                {
                    return true;
                }
                Trace.WriteLine(string.Format(" ============= Stop({0}) ============ ", this.ScriptId));
                NotificationCenter.Manager.post("SH_ABOUTTOTERMINATE", new Notification
                {
                    name = "SH_ABOUTTOTERMINATE",
                    sender = this,
                    info = new Dictionary<String, String>
                    {
                        {"ta_script_id", ScriptId}
                    }
                });

                if (abort)
                {
                    // Tell device interface that we're aborting
                    RequestCenter.RequestCenter.Manager.HandleRequest(new RequestCenter.Request
                    {
                        Facility = "ScriptDisplay",
                        Command = "SCRIPT_STATUS",
                        Info = new Dictionary<String, String>
                                {
                                    {"STATUS_STRING", "ABORTING"},
                                    {"STATUS_STRING_2", ""}
                                }
                    });
                }

                // The host leaves the factory's registry before the thread is interrupted, so
                // lookups by ScriptId stop finding a host that is shutting down.
                ScriptHostFactory.Remove(ScriptId);

                // The thread reference and the stopped flag change together under lockObj, so a
                // concurrent Stop sees either both old or both new values.
                abortThread = _pythonThread;
                _pythonThread = null;
                _stopped = true;
            }

            // The thread is interrupted after lockObj is released, so the script thread can still
            // take the lock while it holds the GIL.
            if (abort)
            {
                //
                try
                {
                    // Resume lets a suspended thread reach the KeyboardInterrupt below. Its
                    // failure is ignored on purpose, and the finally block runs either way.
                    abortThread.Resume();
                }
                catch (Exception)
                {
                    // if the thread is not suspended, Resume() throws
                }
                finally
                {
                    try
                    {
                        using (Py.GIL())
                        {
                            // The interrupt is raised with the GIL held on the calling thread.
                            // If the Python route throws, the .NET thread is aborted instead;
                            // the thread's own ThreadAbortException handlers swallow the abort
                            // so that it ends quietly.
                            PythonEngine.Exec("raise KeyboardInterrupt()");
                        }
                    }
                    catch
                    {
                        // The script thread's own Stop call passes no abort flag; only an abort
                        // call reaches this line.
                        abortThread.Abort();
                    }
                }
            }

            // Done is set outside the lock, but the setter takes the lock itself. SetIdle only
            // moves the state to Idle from Done, so it returns true only after a Stop.
            DebugState = ScriptDebugState.Done;
            // Workaround: the script status managed by the ScriptEvaluator and the ERRORINSTRUMENT status
            // are not perfectly synchronized, so the idle status is reported explicitly.
            RequestCenter.RequestCenter.Manager.HandleRequest(new RequestCenter.Request
            {
                Facility = "ScriptDisplay",
                Command = "SCRIPT_STATUS",
                Info = new Dictionary<String, String>
                        {
                            {"STATUS_STRING", "IDLE"},
                            {"STATUS_STRING_2", ""}
                        }
            });
            return true;
        }

        // thread
        private void runScriptString(string scriptString)
        {
            // The following registry settings are set when the framework is installed.
            // Current user path should take priority
            // The python 3 path if exists will be under current user. 
            string pythonTTCPath = (string)Microsoft.Win32.Registry.GetValue(
                                      "HKEY_LOCAL_MACHINE" + "\\" + @"SOFTWARE\WOW6432Node\CalroVex\TRIOS",
                                      "Path",
                                      null);
 
            // Python 3.12 is searched in this order: the current user's PythonCore key, then the
            // machine key, then the 32-bit view of the machine key. The first non-empty value
            // wins.
            string pythonDir = null;
            // Try to find Python 3.12 installation via registry
            // First check Python Core registry (standard location for Python installations)
            pythonDir = (string)Microsoft.Win32.Registry.GetValue(
                          @"HKEY_CURRENT_USER\SOFTWARE\Python\PythonCore\3.12\InstallPath",
                          "",
                          null);
            
            // If not in CURRENT_USER, try LOCAL_MACHINE
            if (pythonDir == null || pythonDir == "")
            {
                pythonDir = (string)Microsoft.Win32.Registry.GetValue(
                              @"HKEY_LOCAL_MACHINE\SOFTWARE\Python\PythonCore\3.12\InstallPath",
                              "",
                              null);
            }
            
            // If still not found, try WOW6432Node (32-bit Python on 64-bit Windows)
            if (pythonDir == null || pythonDir == "")
            {
                pythonDir = (string)Microsoft.Win32.Registry.GetValue(
                              @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Python\PythonCore\3.12\InstallPath",
                              "",
                              null);
            }
            
            // Validate registry path - skip if it points to Windows Store or doesn't exist
            if (!string.IsNullOrEmpty(pythonDir))
            {
                // Registry paths that point into WindowsApps are dropped, as are folders that no
                // longer exist, so the null check below reports the environment as not found.
                string upperPath = pythonDir.ToUpperInvariant();
                if (upperPath.Contains("WINDOWSAPPS") || upperPath.Contains("MICROSOFT\\WINDOWSAPPS"))
                {
                    Trace.WriteLine("Skipping Windows Store Python installation: " + pythonDir);
                    pythonDir = null; // Reset to trigger fallback
                }
                else if (Directory.Exists(pythonDir))
                {
                    Trace.WriteLine("Found Python 3.12 installation at: " + pythonDir);
                }
                else
                {
                    pythonDir = null; // Reset to trigger fallback
                }
            }



            // When the TRIOS key is missing, the assembly folder is computed but never used, and
            // the TRIOS path plays no part in the search below.
            if (pythonTTCPath == null)
            {
                string outPutPythonPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }

            // Without an install folder the method returns before _stopped is cleared or any
            // thread is created, so the host stays stopped.
            if (pythonDir == null || pythonDir == "")
            {
                MainAppNotify.NotifyDialog(
                  NotificationLevel.Error,
                  (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                  "Python environment not found!");
                return;
            }

            string envPath = Environment.GetEnvironmentVariable("PATH");
            
            // Try to find Python 3.12 runtime DLL
            // Python.NET needs the explicit DLL path, not just PythonHome
            // Note: TRIOS Python scripting requires Python 3.12.x
            string pythonDllPath = null;
            
            // Runtime.PythonDLL is set for the whole process. Once any host has set it, later runs
            // skip the search and reuse that DLL even if the registry has changed since.
            if (string.IsNullOrEmpty(Python.Runtime.Runtime.PythonDLL))
            {
                // Only look for Python 3.12 DLL (application requires Python 3.12.x)
                string[] dllNames = new[] { "python312.dll" };
                
                // Check for the DLL in the Python installation found via registry
                Trace.WriteLine("Looking for Python 3.12 DLL: python312.dll");
                Trace.WriteLine("Searching for Python DLL in: " + pythonDir);
                foreach (string dllName in dllNames)
                {
                    // The DLL is looked for first in the install folder, then in its DLLs
                    // subfolder, then in every PATH entry in order. The first existing file wins.
                    string candidate = Path.Combine(pythonDir, dllName);
                    if (File.Exists(candidate))
                    {
                        pythonDllPath = candidate;
                        Trace.WriteLine("Found Python DLL: " + pythonDllPath);
                        break;
                    }
                }
                
                // If not found in main directory, check DLLs subdirectory
                if (pythonDllPath == null)
                {
                    string dllsSubdir = Path.Combine(pythonDir, "DLLs");
                    if (Directory.Exists(dllsSubdir))
                    {
                        foreach (string dllName in dllNames)
                        {
                            string candidate = Path.Combine(dllsSubdir, dllName);
                            if (File.Exists(candidate))
                            {
                                pythonDllPath = candidate;
                                Trace.WriteLine("Found Python DLL in DLLs subdirectory: " + pythonDllPath);
                                break;
                            }
                        }
                    }
                }

                
                // If still not found, search PATH environment variable
                if (pythonDllPath == null)
                {
                    string pathVar = Environment.GetEnvironmentVariable("PATH");
                    if (!string.IsNullOrEmpty(pathVar))
                    {
                        // Empty PATH segments, such as those made by ";;", are dropped so they are
                        // not combined into a path next to the current directory.
                        string[] paths = pathVar.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string path in paths)
                        {
                            foreach (string dllName in dllNames)
                            {
                                string candidate = Path.Combine(path, dllName);
                                if (File.Exists(candidate))
                                {
                                    pythonDllPath = candidate;
                                    Trace.WriteLine("Found Python DLL in system PATH: " + pythonDllPath);
                                    break;
                                }
                            }
                            // The inner break only leaves the loop over DLL names, so this second
                            // break is needed to stop scanning the remaining PATH entries.
                            if (pythonDllPath != null)
                                break;
                        }
                    }
                }
                
                // Check if we found a Python 3.12 DLL
                if (!string.IsNullOrEmpty(pythonDllPath))
                {
                    // Verify the file actually exists (in case it's a stale reference)
                    if (!File.Exists(pythonDllPath))
                    {
                        MainAppNotify.NotifyDialog(
                          NotificationLevel.Error,
                          (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                          "Python runtime DLL path is invalid: " + pythonDllPath);
                        return;
                    }
                    
                    // The DLL has to be chosen before PythonEngine.Initialize. The checks below
                    // refuse to initialize while this value is empty.
                    Python.Runtime.Runtime.PythonDLL = pythonDllPath;
                    Trace.WriteLine("Python.NET: Set Runtime.PythonDLL = " + pythonDllPath);
                }
                else
                {
                    // Python 3.12 not found - show error
                    MainAppNotify.NotifyDialog(
                      NotificationLevel.Error,
                      (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                      "Python 3.12 runtime DLL (python312.dll) not found. Please ensure Python 3.12 is properly installed. Searched in: " + pythonDir);
                    return;
                }
            }
            else
            {
                // Runtime.PythonDLL already set, skip DLL search
                Trace.WriteLine("Python.NET: Runtime.PythonDLL already set to: " + Python.Runtime.Runtime.PythonDLL);
            }

            // Configure PythonHome on first execution. Python.NET uses the PythonHome path to locate
            //   the Python environment. It can make some use of default path detection around this path
            //   only as far as I know. One of those paths is the expected location of site-packages,
            //   which is passed to the thread so that any needed libraries are available.
            // We set PythonHome to the base Python installation directory, not the virtual environment site-packages
            // Note: PythonHome must be set BEFORE initialization
            string pythonHomePath = pythonDir;
            
            // split out and search the PATH variable (in the windows envPath) for the install location
            if (!envPath.StartsWith(pythonHomePath))
            {
                // add the python path to the environment variables, in case it has not been added already
                Environment.SetEnvironmentVariable("PATH", pythonHomePath + ";" + envPath);
                
                // Try to set PythonHome now - this must be done before Initialize()
                // Only set if Runtime.PythonDLL is already set (we just set it above)
                if (string.IsNullOrEmpty(Python.Runtime.Runtime.PythonDLL))
                {
                    Trace.WriteLine("ERROR: Attempting to set PythonHome but Runtime.PythonDLL is not set!");
                    MainAppNotify.NotifyDialog(
                      NotificationLevel.Error,
                      (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                      "Python runtime DLL path is not set. Cannot set PythonHome.");
                    return;
                }
                
                try
                {
                    // PythonHome is set before initialization only on this PATH branch. If the
                    // setter throws, the error is only logged and the value is applied again once
                    // the engine is up.
                    Python.Runtime.PythonEngine.PythonHome = pythonHomePath;
                    Trace.WriteLine("Python.NET: Set PythonHome = " + pythonHomePath + " (Runtime.PythonDLL already set)");
                }
                catch (InvalidOperationException ex) when (ex.Message.Contains("Python must be initialized") || ex.Message.Contains("not initialized") || ex.Message.Contains("EnsureInitialized"))
                {
                    // Python already initialized - will set PythonHome and AppHelper.PythonPath after initialization
                    Trace.WriteLine("Python.NET: Setting PythonHome triggered initialization check, will set after Initialize(): " + ex.Message);
                }
                catch (Exception ex)
                {
                    // Another error - might be OK, we'll set it after initialization
                    Trace.WriteLine("Python.NET: Warning - error setting PythonHome (will retry after initialization): " + ex.Message);
                }
            }

            // Change debug state to Start
            NotificationCenter.Manager.post("SH_ABOUTTOSTART", new Notification
            {
                name = "SH_ABOUTTOSTART",
                sender = this,
                info = new Dictionary<String, String>
                {
                    {"ta_script_id", ScriptId }
                }
            });

            // Initialize Python.NET BEFORE creating thread
            // This ensures Python is initialized before any Python code runs
            Trace.WriteLine("Python.NET: Checking initialization status. IsInitialized: " + Python.Runtime.PythonEngine.IsInitialized + ", Runtime.PythonDLL: " + Python.Runtime.Runtime.PythonDLL);
            if (!Python.Runtime.PythonEngine.IsInitialized)
            {
                Trace.WriteLine("Python.NET: Python is not initialized, proceeding with initialization");
                // Ensure PythonDLL is set before initialization
                if (string.IsNullOrEmpty(Python.Runtime.Runtime.PythonDLL))
                {
                    MainAppNotify.NotifyDialog(
                      NotificationLevel.Error,
                      (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                      "Python runtime DLL path is not set. Cannot initialize Python engine.");
                    return;
                }
                
                // Verify DLL file exists before attempting to use it
                if (!File.Exists(Python.Runtime.Runtime.PythonDLL))
                {
                    MainAppNotify.NotifyDialog(
                      NotificationLevel.Error,
                      (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                      "Python runtime DLL not found at: " + Python.Runtime.Runtime.PythonDLL + ". Please ensure Python is properly installed.");
                    return;
                }
                
                Trace.WriteLine("Python.NET: Initializing Python engine with DLL: " + Python.Runtime.Runtime.PythonDLL);
                try
                {
                    // Initialize leaves the GIL held by the calling thread. BeginAllowThreads
                    // releases it; without that call, Py.GIL on the script thread would wait
                    // forever.
                    Python.Runtime.PythonEngine.Initialize();
                    // CRITICAL: Call BeginAllowThreads() IMMEDIATELY after Initialize()
                    // This releases the GIL so other threads can use it
                    Python.Runtime.PythonEngine.BeginAllowThreads();
                    
                    // Verify initialization actually succeeded
                    // Initialize() may return without error in some cases but not actually initialize
                    if (!Python.Runtime.PythonEngine.IsInitialized)
                    {
                        MainAppNotify.NotifyDialog(
                          NotificationLevel.Error,
                          (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                          "Python engine initialization returned without error but IsInitialized is false. DLL: " + Python.Runtime.Runtime.PythonDLL);
                        return;
                    }
                    
                    // Now set PythonHome if it wasn't set before initialization
                    if (string.IsNullOrEmpty(Python.Runtime.PythonEngine.PythonHome) && !string.IsNullOrEmpty(pythonHomePath))
                    {
                        try
                        {
                            Python.Runtime.PythonEngine.PythonHome = pythonHomePath;
                            Trace.WriteLine("Python.NET: Set PythonHome = " + pythonHomePath + " (after initialization)");
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine("Python.NET: Warning - could not set PythonHome after initialization: " + ex.Message);
                        }
                    }
                    
                    // Set AppHelper.PythonPath to the base Python path (needed by scripts)
                    // Scripts may need PythonPath to be set so they can import site-packages
                    if (!string.IsNullOrEmpty(Python.Runtime.PythonEngine.PythonHome))
                    {
                        try
                        {
                            // Scripts read the Python location through AppHelper, so it is copied
                            // from PythonHome only once PythonHome is known to be non-empty.
                            AppHelper.PythonPath = Python.Runtime.PythonEngine.PythonHome;
                            Trace.WriteLine("Python.NET: Set AppHelper.PythonPath = " + Python.Runtime.PythonEngine.PythonHome);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine("Python.NET: Warning - could not set AppHelper.PythonPath: " + ex.Message);
                        }
                    }
                    
                    // Additional verification: try to acquire GIL to ensure it works
                    // This helps catch cases where Initialize() succeeded but Python isn't actually usable
                    try
                    {
                        // Running "pass" under the GIL is the cheapest proof that the loaded DLL
                        // can really run code. The matched error messages become a dialog instead
                        // of a failure later on the script thread.
                        using (Py.GIL())
                        {
                            // Try a simple operation to verify Python is actually working
                            Python.Runtime.PythonEngine.Exec("pass");
                            Trace.WriteLine("Python.NET: Engine initialized and verified successfully");
                        }
                    }
                    catch (InvalidOperationException ex) when (ex.Message.Contains("Python must be initialized") || ex.Message.Contains("not initialized") || ex.Message.Contains("EnsureInitialized"))
                    {
                        Trace.WriteLine("ERROR: Python initialization verification failed: " + ex);
                        MainAppNotify.NotifyDialog(
                          NotificationLevel.Error,
                          (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                          "Python engine initialization appeared to succeed but Python is not actually usable.\n\n" +
                          "Error when trying to use Python: " + ex.Message + "\n\n" +
                          "DLL: " + Python.Runtime.Runtime.PythonDLL + "\n\n" +
                          "IsInitialized: " + Python.Runtime.PythonEngine.IsInitialized + "\n\n" +
                          "This may indicate a compatibility issue between Python.NET and the Python installation, " +
                          "or that Python was shut down between initialization and verification.");
                        return;
                    }
                    catch (Exception ex) when (ex.GetType().Name.Contains("BadPythonDll") || ex.Message.Contains("Runtime.PythonDLL was not set") || ex.Message.Contains("does not point to a supported Python runtime DLL") ||
                                               ex.Message.Contains("Failed to load symbol"))
                    {
                        // Python.Runtime.BadPythonDllException is private, so catch by type name or message
                        // "Failed to load symbol" means PythonHome is not set or detection failed
                        Trace.WriteLine("ERROR: Bad Python DLL during initialization verification: " + ex);
                        MainAppNotify.NotifyDialog(
                          NotificationLevel.Error,
                          (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                          "Failed to verify Python runtime DLL.\n\n" +
                          "Error: " + ex.Message + "\n\n" +
                          "DLL: " + Python.Runtime.Runtime.PythonDLL + "\n\n" +
                          "This may indicate a compatibility issue between Python.NET and the Python installation.");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // The outer catch covers failures of Initialize itself. The message explains
                    // architecture or install problems only when the error matches the bad-DLL
                    // patterns.
                    string errorMessage;
                    // Python.Runtime.BadPythonDllException is internal/private, so check by type name or message
                    if (ex.GetType().Name.Contains("BadPythonDll") ||
                        ex.Message.Contains("Runtime.PythonDLL was not set") ||
                        ex.Message.Contains("does not point to a supported Python runtime DLL") ||
                        ex.Message.Contains("Failed to load symbol"))
                    {
                        // "Failed to load symbol" means PythonHome is not set - treat as bad DLL
                        // Unfortunately Python.NET throws this internal exception, so we catch it broadly
                        errorMessage = "Failed to initialize Python engine with DLL: " + Python.Runtime.Runtime.PythonDLL + "\n\n" +
                               "Error: " + ex.Message + "\n\n" +
                               "This usually means:\n" +
                               "1. The Python DLL architecture (32-bit/64-bit) doesn't match the application\n" +
                               "2. The DLL is a forwarder/stub DLL and the actual DLL is missing\n" +
                               "3. Python installation is incomplete or corrupted\n\n" +
                               "Please ensure Python is properly installed and matches the application architecture.";
                        Trace.WriteLine("Python.NET initialization failed (BadPythonDllException): " + ex);
                    }
                    else
                    {
                        errorMessage = "Failed to initialize Python engine: " + ex.Message + "\n\nDLL path: " + Python.Runtime.Runtime.PythonDLL;
                        Trace.WriteLine("Python.NET initialization failed: " + ex);
                    }
                    
                    MainAppNotify.NotifyDialog(
                      NotificationLevel.Error,
                      (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                      errorMessage);
                    return;
                }
            }
            else
            {
                Trace.WriteLine("Python.NET: Python is already initialized, verifying it's still usable");
                // Even if IsInitialized is true, verify it's still usable
                if (!Python.Runtime.PythonEngine.IsInitialized)
                {
                    MainAppNotify.NotifyDialog(
                      NotificationLevel.Error,
                      (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                      "Python engine was previously initialized but is no longer initialized. Cannot run script.");
                    return;
                }
                
                // Python is already initialized, but ensure PythonHome is set
                // This handles cases where the app was restarted or Python was pre-initialized elsewhere
                Trace.WriteLine("Python.NET: Engine already initialized");
                if (string.IsNullOrEmpty(Python.Runtime.PythonEngine.PythonHome) && !string.IsNullOrEmpty(pythonHomePath))
                {
                    try
                    {
                        Python.Runtime.PythonEngine.PythonHome = pythonHomePath;
                        Trace.WriteLine("Python.NET: Set PythonHome = " + pythonHomePath + " (Python already initialized)");
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Python.NET: Warning - could not set PythonHome (Python already initialized): " + ex.Message);
                    }
                }
                
                // Ensure AppHelper.PythonPath is set to the base Python path
                // This is needed by scripts that may attempt to import site-packages
                if (!string.IsNullOrEmpty(Python.Runtime.PythonEngine.PythonHome))
                {
                    try
                    {
                        AppHelper.PythonPath = Python.Runtime.PythonEngine.PythonHome;
                        Trace.WriteLine("Python.NET: Set AppHelper.PythonPath = " + Python.Runtime.PythonEngine.PythonHome + " (Python already initialized)");
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Python.NET: Warning - could not set AppHelper.PythonPath (Python already initialized): " + ex.Message);
                    }
                }
                
                // Even though IsInitialized is true, verify Python is actually usable
                // Sometimes Python gets shut down but IsInitialized check is wrong
                try
                {
                    using (Py.GIL())
                    {
                        Python.Runtime.PythonEngine.Exec("pass");
                        Trace.WriteLine("Python.NET: Verified existing initialization is usable");
                    }
                }
                catch (InvalidOperationException ex) when (ex.Message.Contains("Python must be initialized") || ex.Message.Contains("not initialized") || ex.Message.Contains("EnsureInitialized"))
                {
                    Trace.WriteLine("ERROR: Python marked as initialized but not usable: " + ex);
                    MainAppNotify.NotifyDialog(
                      NotificationLevel.Error,
                      (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                      "Python engine was previously initialized but is no longer usable.\n\n" +
                      "Error: " + ex.Message + "\n\n" +
                      "Runtime.PythonDLL: " + Python.Runtime.Runtime.PythonDLL + "\n\n" +
                      "Please try restarting the application.");
                    return;
                }
            }

            // Final verification before creating thread - ensure Python is really initialized
            // Exception should have been thrown above if not, but double-check
            if (!Python.Runtime.PythonEngine.IsInitialized)
            {
                Trace.WriteLine("ERROR: Python not initialized before starting thread");
                MainAppNotify.NotifyDialog(
                  NotificationLevel.Error,
                  (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                  "Python engine is not initialized. Cannot start script execution thread.");
                return;
            }

            // Every failure inside the thread ends at the Stop call below, so the host always
            // returns to stopped and reports IDLE, whatever the result.
            _pythonThread = new Thread(new ThreadStart(() =>
            {
                // Double-check Python is initialized in the thread (defensive programming)
                try
                {
                    if (!Python.Runtime.PythonEngine.IsInitialized)
                    {
                        Trace.WriteLine("ERROR: Python engine not initialized in script execution thread");
                        // Engine failures inside the thread are reported as SyntaxError so that
                        // the script views leave the running state.
                        DebugState = ScriptDebugState.SyntaxError;
                        MainAppNotify.NotifyDialog(
                          NotificationLevel.Error,
                          (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                          "Python engine is not initialized. Cannot execute script.");
                        return;
                    }
                    
                    // Verify Runtime.PythonDLL is set before attempting to use Python
                    if (string.IsNullOrEmpty(Python.Runtime.Runtime.PythonDLL))
                    {
                        Trace.WriteLine("ERROR: Runtime.PythonDLL is not set in script execution thread");
                        DebugState = ScriptDebugState.SyntaxError;
                        MainAppNotify.NotifyDialog(
                          NotificationLevel.Error,
                          (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                          "Python runtime DLL path is not set. Cannot execute script.");
                        return;
                    }
                    
                    // The GIL() call itself throws if Python is not initialized, which is caught below
                    try
                    {
                        // All Python work on this thread runs under the GIL, which
                        // BeginAllowThreads released after initialization.
                        using (Py.GIL())
                        {
                            // Double-check after acquiring GIL
                            if (!Python.Runtime.PythonEngine.IsInitialized)
                            {
                                Trace.WriteLine("ERROR: Python engine became uninitialized after acquiring GIL");
                                DebugState = ScriptDebugState.SyntaxError;
                                MainAppNotify.NotifyDialog(
                                  NotificationLevel.Error,
                                  (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                                  "Python engine is not initialized. Cannot execute script.");
                                return;
                            }
                            
                            // Update debug state
                            DebugState = ScriptDebugState.Start;

                            try
                            {
                                // Run script if there is a main method, but do not create new variables
                                try
                                {
                                    //   Prepend module scope variables to the beginning of the script - 
                                    //     they will be added to the global scope as __name__ and ta_script_id.
                                    scriptString = string.Format("__name__ = '__main__'\nta_script_id = '{0}'\n{1}", ScriptId, scriptString);
                                    
                                    Trace.WriteLine("Creating Python module from script (ScriptId: " + ScriptId + ")");

                                    //   Host variables are placed in a module registered under ScriptId, which
                                    //     FromString reuses, so the script's globals already hold them.
                                    if (_variableDictonary.Count > 0)
                                    {
                                        using (Python.Runtime.PyObject sys = Python.Runtime.Py.Import("sys"))
                                        using (Python.Runtime.PyObject modules = sys.GetAttr("modules"))
                                        using (Python.Runtime.PyModule vars = Python.Runtime.Py.CreateScope(ScriptId))
                                        {
                                            foreach (KeyValuePair<string, object> kvp in _variableDictonary)
                                            {
                                                vars.Set(kvp.Key, kvp.Value);
                                            }
                                            modules[ScriptId] = vars;
                                        }
                                    }
                                    
                                    //   Add code to the module that may have been overwritten/replaced by user code
                                    using (Python.Runtime.PyModule scope = Python.Runtime.PyModule.FromString(ScriptId, scriptString))
                                    {
                                        //   Import the module and then call its main function if it has one
                                        using (Python.Runtime.PyObject program = Python.Runtime.Py.Import(ScriptId))
                                        {
                                            // Top-level code has already run during FromString.
                                            // main is called only if the script defines it, and it
                                            // takes no arguments.
                                            if (program.HasAttr("main"))
                                            {
                                                using (Python.Runtime.PyObject main = program.GetAttr("main"))
                                                {
                                                    main.Invoke();
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any error from compiling, top-level code or main ends up
                                    // here and is shown as a syntax error, so the Exception
                                    // handler below only sees failures outside script execution.
                                    DebugState = ScriptDebugState.SyntaxError;
                                    HandleSyntaxError.HandleException(this, ex);
                                }


                                // if the DebugState is still Start, then we stopped before finding an error, so 
                                //   state is Run if there were no syntax errors, as SyntaxError and Exception would be
                                //   set if there were problems 
                                if (DebugState == ScriptDebugState.Start)
                                {
                                    DebugState = ScriptDebugState.Run;
                                }
                            }
                            catch (ThreadAbortException)
                            {
                            }
                            catch (Exception ex)
                            {
                                MainAppNotify.NotifyNoDialogDebug("Failed to execute python", ex, false);
                                DebugState = ScriptDebugState.Exception;
                                NotificationCenter.Manager.post("SH_EXCEPTION", new Notification
                                {
                                    name = "SH_EXCEPTION",
                                    sender = this,
                                    info = new Dictionary<String, String>
                                    {
                                        {"ta_script_id", ScriptId },
                                        {"exception", ex.ToString()}
                                    }
                                });
                            }
                        }
                    }
                    catch (InvalidOperationException ex) when (ex.Message.Contains("Python must be initialized") || ex.Message.Contains("not initialized") || ex.Message.Contains("EnsureInitialized"))
                    {
                        Trace.WriteLine("ERROR: Failed to acquire GIL - Python not initialized: " + ex);
                        Trace.WriteLine("IsInitialized: " + Python.Runtime.PythonEngine.IsInitialized + ", Runtime.PythonDLL: " + Python.Runtime.Runtime.PythonDLL);
                        DebugState = ScriptDebugState.SyntaxError;
                        MainAppNotify.NotifyDialog(
                          NotificationLevel.Error,
                          (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                          "Python engine is not initialized. Cannot execute script.\n\n" +
                          "Error: " + ex.Message + "\n\n" +
                          "IsInitialized check returned: " + Python.Runtime.PythonEngine.IsInitialized + "\n" +
                          "Runtime.PythonDLL: " + Python.Runtime.Runtime.PythonDLL + "\n\n" +
                          "This may indicate that Python was not properly initialized or was shut down.\n" +
                          "Please try restarting the application.");
                        return;
                    }
                    catch (Exception ex) when (ex.GetType().Name.Contains("BadPythonDll") || ex.Message.Contains("Runtime.PythonDLL was not set") || ex.Message.Contains("does not point to a supported Python runtime DLL") ||
                                               ex.Message.Contains("Failed to load symbol"))
                    {
                        // Python.Runtime.BadPythonDllException is private, so catch by type name or message
                        // Also catch "Failed to load symbol" which can occur if PythonHome is not set properly
                        Trace.WriteLine("ERROR: Bad Python DLL when acquiring GIL: " + ex);
                        DebugState = ScriptDebugState.SyntaxError;
                        MainAppNotify.NotifyDialog(
                          NotificationLevel.Error,
                          (ushort)InstrumentException.Exceptn.PY_ENV_NOT_FOUND,
                          "Failed to use Python runtime DLL.\n\n" +
                          "Error: " + ex.Message + "\n\n" +
                          "Runtime.PythonDLL: " + Python.Runtime.Runtime.PythonDLL + "\n\n" +
                          "This may indicate a compatibility issue between Python.NET and the Python installation.");
                        return;
                    }
                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to execute python", ex, false);

                    DebugState = ScriptDebugState.Exception;
                    NotificationCenter.Manager.post("SH_EXCEPTION", new Notification
                    {
                        name = "SH_EXCEPTION",
                        sender = this,
                        infoEx = new Dictionary<String, Object>
                        {
                            {"ta_script_id", ScriptId},
                            {"Exception", ex}
                        }
                    });
                }

                try
                {
                    // Called without abort: the KeyboardInterrupt and Thread.Abort path runs only
                    // when Stop(true) comes from outside.
                    Stop();
                }
                catch (Exception stopEx)
                {
                    // Log any exception from Stop() to help debug shutdown issues
                    MainAppNotify.NotifyNoDialogDebug("Failed to perform _pythonThread Stop operation", stopEx, false);
                }
            }))
            {
                // As a background thread, a running script does not keep the process alive when
                // the application exits.
                IsBackground = true,
                Name = string.Format("PythonnetScriptHost:{0}", ScriptId),
                CurrentCulture = Thread.CurrentThread.CurrentCulture
            };
            // The host counts as running only once its thread exists, so an early return above
            // leaves it stopped.
            _stopped = false;
            // RUNNING is reported after Start returns, so a very short script can report IDLE from
            // Stop before this RUNNING arrives.
            _pythonThread.Start();

            // Tell device interface that we're running
            RequestCenter.RequestCenter.Manager.HandleRequest(new RequestCenter.Request
            {
                Facility = "ScriptDisplay",
                Command = "SCRIPT_STATUS",
                Info = new Dictionary<String, String>
                        {
                            {"STATUS_STRING", "RUNNING"}
                        }
            });

        }

        //
        public IScriptApp App
        {
            get
            {
                lock (lockObj)
                {
                    return _scriptApp;
                }
            }
        }

        //
        public void SetOutPut(IScriptOutputControl output)
        {
            _outputControl = output;
            _outputControl.Host = this;
        }

        //
        public string FileName
        {
            get
            {
                lock (lockObj)
                {
                    return _fileName;
                }
            }
            set
            {
                lock (lockObj)
                {
                    _fileName = value;
                }
            }
        }

        //
        public ScriptDebugState DebugState
        {
            get
            {
                lock (lockObj)
                {
                    return _debugState;
                }
            }
            private set
            {
                lock (lockObj)
                {
                    _debugState = value;
                    // Observers are called while lockObj is held. A handler that waits on another
                    // thread which needs this host's lock will deadlock.
                    runStateChanged(_debugState);
                }
            }
        }

        //
        public int CurrLine
        {
            get
            {
                lock (lockObj)
                {
                    return _currLine;
                }
            }
            set
            {
                lock (lockObj)
                {
                    _currLine = value;
                    // LineChanged observers are also called under lockObj.
                    lineChanged(_currLine);
                }
            }
        }
        public bool BuildLocals
        {
            get
            {
                lock (lockObj)
                {
                    return _buildLocals;
                }
            }
            set
            {
                lock (lockObj)
                {
                    _buildLocals = value;
                }
            }
        }
        public string GetOutput()
        {
            lock (lockObj)
            {
                // Each call returns and then empties the buffer, so each piece of output is
                // returned to only one reader.
                string output = _sbOutput.ToString();
                _sbOutput.Clear();
                return output;
            }
        }
        public List<int> BreakPoints
        {
            get
            {
                lock (lockObj)
                {
                    // The live list is returned, not a copy. The lock only covers reading the
                    // field, so callers change and enumerate it without any lock.
                    return _breakPoints;
                }
            }
        }

        //
        public void SaveBreakPoints()
        {
            if (string.IsNullOrEmpty(_breakPointFileName) && !string.IsNullOrEmpty(FileName))
            {
                _breakPointFileName = FileName + breakPointFileExt;
            }
            if (string.IsNullOrEmpty(_breakPointFileName))
            {
                // Without a script file there is nowhere beside it to store the breakpoints.
                return;
            }
            // The old file is deleted first, so an empty breakpoint list leaves no .bkp file at
            // all instead of an empty one.
            if (System.IO.File.Exists(_breakPointFileName))
            {
                System.IO.File.Delete(_breakPointFileName);
            }
            string outStr = "";
            // Items are saved in list order; duplicates are neither removed nor sorted.
            foreach (int iLine in BreakPoints)
            {
                if (outStr.Length > 0)
                {
                    outStr += _breakPointFileSeperator;
                }
                outStr += iLine.ToString();
            }
            if (!string.IsNullOrWhiteSpace(outStr))
            {
                System.IO.File.WriteAllText(_breakPointFileName, outStr);
            }
        }
        public bool ConsoleTrace { get; set; }
        public Dictionary<string, string> CurrLocals
        {
            get
            {
                // A copy is made under the lock, so callers can enumerate it while the script
                // thread replaces _locals. A null _locals gives an empty dictionary.
                Dictionary<string, string> outDict = new Dictionary<string, string>();
                lock (lockObj)
                {
                    if (_locals != null)
                    {
                        foreach (string varname in _locals.Keys)
                        {
                            outDict.Add(varname, _locals[varname]);
                        }
                    }
                }
                return outDict;
            }
            private set
            {
                lock (lockObj)
                {
                    _locals = value;
                }
            }
        }
        #region ITAThread Members

        /// <summary>
        /// Interface function to add each variable of the dictionary to the host
        /// </summary>
        public void AddVariables(Dictionary<string, object> varDict)
        {
            if (varDict != null)
            {
                foreach (KeyValuePair<string, object> kvp in varDict)
                {
                    this.AddVariable(kvp.Key, kvp.Value);
                }
            }
        }
        public void AddVariable(string varName, object varObj)
        {
            // Dictionary.Add throws ArgumentException on a duplicate name, so AddVariables stops
            // at the first repeated key and keeps the earlier entries.
            _variableDictonary.Add(varName, varObj);
        }
        #endregion

        //
        public bool Execute()
        {
            // Only the file's existence is checked. A missing file sets ErrorMissingFile and
            // returns false without starting a thread.
            if (System.IO.File.Exists(FileName))
            {
                Trace.WriteLine(" ============= Execute() ============ ");
                _pythonThread = new Thread(new ThreadStart(() =>
                {
                    runScriptFile(FileName);
                }))
                {
                    IsBackground = true,
                    Name = "PythonnetScriptHost",
                    CurrentCulture = Thread.CurrentThread.CurrentCulture
                };
                _pythonThread.Start();
                return true;
            }
            DebugState = ScriptDebugState.ErrorMissingFile;
            return false;
        }

        //
        public bool Resume()
        {
            Trace.WriteLine(" ============= Resume() ============ ");
            // The state changes before Pulse so that a waiter woken by Monitor.Pulse sees Run.
            // Pulse wakes at most one waiting thread and has no effect if none is waiting.
            DebugState = ScriptDebugState.Run;
            lock (lockObj)
            {
                Monitor.Pulse(lockObj);
            }
            // Resume, Step and Suspend always return false; callers cannot use the result to tell
            // whether anything happened.
            return false;
        }

        //
        public bool Step()
        {
            Trace.WriteLine(" ============= Steping() ============ ");
            DebugState = ScriptDebugState.Step;
            lock (lockObj)
            {
                Monitor.Pulse(lockObj);
            }
            return false;
        }

        // Method to pause a thread.
        public bool Suspend()
        {
            Trace.WriteLine(" ============= Suspend() ============ ");
            return false;
        }

        /// <summary>
        /// Special Method to set the idle state of script evaluator
        /// This is not enough to say that ScriptHost is completely idle (there is still
        /// a few things to be finished inside the Thread).
        /// This is needed by the ScriptRequestHandler as a workaround to not allow Trios to settle
        /// before the script are in a safe idle state.
        /// </summary>
        public bool SetIdle()
        {
            Trace.WriteLine(" ============= SetIdle() ============ ");
            // Only Done moves to Idle. Any other state, including a script still running, leaves
            // the state as it is and returns false.
            if (DebugState == ScriptDebugState.Done)
            {
                DebugState = ScriptDebugState.Idle;
                return true;
            }
            return false;
        }

        // Method to run one python string
        public bool RunScriptString(string sourceString)
        {
            try
            {
                runScriptString(sourceString);
            }
            catch (Exception ex)
            {
                // Exceptions from the setup on the calling thread are only logged and true is
                // still returned. Errors inside the script thread are reported through DebugState
                // and notifications instead.
                Trace.WriteLine("RunScriptString() exception: " + ex.Message);
            }
            return true;
        }

        //
        public override string ToString()
        {
            return string.Format("{0} : {1} ({2})", ScriptId, DebugState, FileName);
        }

        //
        private void loadBreakPointFile()
        {
            // The breakpoint path comes from FileName, so FileName must be set before this call.
            // The constructor chain ensures this.
            _breakPointFileName = FileName + breakPointFileExt;
            if (System.IO.File.Exists(_breakPointFileName))
            {
                string strFileCont = System.IO.File.ReadAllText(_breakPointFileName);
                string[] strBreakPoints = strFileCont.Split(_breakPointFileSeperator);
                foreach (string strBreakPoint in strBreakPoints)
                {
                    int iLine = 0;
                    // Entries that are not integers, such as blanks from a trailing comma, are
                    // skipped rather than failing the load. Duplicates are kept.
                    if (int.TryParse(strBreakPoint.Trim(), out iLine))
                    {
                        BreakPoints.Add(iLine);
                    }
                }
            }
        }
        private IAppHelper AppHelper
        {
            get
            {
                // The cast throws InvalidCastException if MainApp.App does not implement
                // IHasPyThunkInterfaceFactory. The callers above catch it and only log it.
                return ((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.AppHelper;
            }
        }


        // Use this method to initialize this thread.
        private void initControls(ICodeViewControl codeViewCntrl, IScriptLocalControl localsCntrl, IScriptOutputControl outputCntrl)
        {
            _codeViewControl = codeViewCntrl;
            // Each control gets this host as its Host, and the controls must not be null because
            // Host is set on them without a check.
            _codeViewControl.Host = this;

            _localsControl = localsCntrl;
            _localsControl.Host = this;

            _outputControl = outputCntrl;
            _outputControl.Host = this;
        }

        #region ITAThreadEvents Members

        // Event triggered when a run state change has occurred
        public event EventHandler<ScriptDebugState> RunStateChanged;
        /// <summary>
        /// The controls are notified first, then the public event. All of it runs on whichever
        /// thread changed DebugState, often the script thread, so UI controls must marshal to their
        /// own thread.
        /// </summary>
        private void runStateChanged(ScriptDebugState newState)
        {
            // Update all "observers"
            if (_codeViewControl != null)
            {
                _codeViewControl.RunStateChanged(newState);
            }
            if (_localsControl != null)
            {
                _localsControl.RunStateChanged(newState);
            }
            if (_outputControl != null)
            {
                _outputControl.RunStateChanged(newState);
            }
            // and do a bit myself
            if (RunStateChanged != null)
            {
                RunStateChanged(this, newState);
            }
        }

        // Event triggered when the current line has been updated
        private void lineChanged(int linenumber)
        {
            if (_codeViewControl != null)
            {
                _codeViewControl.LineChanged(linenumber);
            }
            if (_localsControl != null)
            {
                _localsControl.LineChanged(linenumber);
            }
            if (_outputControl != null)
            {
                _outputControl.LineChanged(linenumber);
            }
        }

        #endregion

        public System.Action ScriptCleanupFunction { get; set; }

        /// <summary>
        /// The id is fixed for the host's lifetime; Stop, the notifications and the Python module
        /// name all rely on it staying the same.
        /// </summary>
        public string ScriptId { get { return _script_id_as_string; } }
    }
}
