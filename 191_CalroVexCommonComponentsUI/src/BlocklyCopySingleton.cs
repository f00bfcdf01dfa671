/*
 * Sets up, once per process, what the Blockly editor needs. It starts the CefSharp browser engine
 * on its own foreground thread, copies embedded resources into folders under the common
 * application data folder, and writes a copy of the Blockly page with a language-specific messages
 * script. CreateAndInitializeWebBrowser runs these steps in order and then registers a host object
 * that the page can call. Engine start and shutdown run on the same thread and are coordinated by
 * three TaskCompletionSources: the first caller waits on the first, and the ApplicationExit
 * handler completes the second and then waits on the third. Both setup steps use double-checked
 * locking on volatile fields, so concurrent callers do the work only once.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CefSharp;
using CefSharp.WinForms;
using System.Windows.Forms;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.UI
{
    public sealed class BlocklyCopySingleton
    {
        public static readonly string ExamplesRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"CalroVex\TRIOS\Scripts\Examples");

        public static readonly string SettingsRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"CalroVex\TRIOS\Settings");
        /// <summary>
        /// Parent folder of the Blockly, TAPyLib and Help folders that CopyFilesIfNecessary fills.
        /// </summary>
        public static readonly string MethodBuilderRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"CalroVex\TRIOS\Scripting");

        public static readonly string BlocklyRoot = Path.Combine(MethodBuilderRoot, "Blockly");

        public static readonly string TAPyRoot = Path.Combine(MethodBuilderRoot, "TAPyLib");
        /// <summary>
        /// Unlike the other roots, this one is under the application's base directory, not under
        /// common application data.
        /// </summary>
        public static readonly string HelpRoot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Help\AutoPilot\Content\AutoPilot");
        /// <summary>
        /// Turns the path into a slash-separated form with a trailing slash, so
        /// "C:\Prog\Help\AutoPilot\Content\AutoPilot" becomes
        /// "C:/Prog/Help/AutoPilot/Content/AutoPilot/".
        /// </summary>
        public static readonly string JsHelpRoot = HelpRoot.Replace('\\', '/') + @"/";

        /// <summary>
        /// Chromium switches that turn off GPU use, vsync and GPU compositing; each is added with
        /// the value "1".
        /// </summary>
        private const string CefDisableGpuVsyncArg = "disable-gpu-vsync";
        private const string CefDisableGpuArg = "disable-gpu";
        private const string CefDisableGpuCompositingArg = "disable-gpu-compositing";
        private const string CefArgEnabledValue = "1";
        private static readonly object _cefSharpInitializationThreadLock = new object();
        /// <summary>
        /// A non-null thread marks that startup has begun; it is volatile so the unlocked first
        /// check sees a thread set by another caller.
        /// </summary>
        private static volatile Thread _cefSharpInitializationThread;
        /// <summary>
        /// Starts the engine thread the first time it is called and blocks that caller until
        /// Cef.Initialize has returned or failed; later callers return at once.
        /// </summary>
        private static void InitializeCefSharpIfNecessary()
        {
            if(_cefSharpInitializationThread == null)
            {
                lock(_cefSharpInitializationThreadLock)
                {
                    if(_cefSharpInitializationThread == null)
                    {
                        // The three signals mean, in order: engine initialized, cleanup requested
                        // by application exit, and shutdown finished.
                        TaskCompletionSource<bool> initializedTcs = new TaskCompletionSource<bool>();
                        TaskCompletionSource<bool> requestCleanupTcs = new TaskCompletionSource<bool>();
                        TaskCompletionSource<bool> finishedTcs = new TaskCompletionSource<bool>();
                        _cefSharpInitializationThread = new Thread(CreateCefSharpInitializationThreadFunction(initializedTcs,
                                                                                                              requestCleanupTcs,
                                                                                                              finishedTcs));
                        // A foreground thread keeps the process alive until Cef.Shutdown has run
                        // and finishedTcs is set.
                        _cefSharpInitializationThread.IsBackground = false;
                        _cefSharpInitializationThread.Name = "CefSharp Initialization/Cleanup";
                        // Subscribed before Start, so an exit that happens during startup can
                        // still request cleanup.
                        Application.ApplicationExit += CreateCefSharpApplicationExitEventHandler(requestCleanupTcs, finishedTcs);
                        _cefSharpInitializationThread.Start();
                        try
                        {
                            // A failure passed in through SetException comes out of Wait as an
                            // AggregateException and is reported without a dialog; the thread
                            // field stays set, so no later call tries again.
                            initializedTcs.Task.Wait();
                        }
                        catch (Exception e)
                        {
                            MainAppNotify.NotifyNoDialogDebug("Failed to initialize CefSharp library", e);
                        }
                    }
                }
            }
        }
        private static EventHandler CreateCefSharpApplicationExitEventHandler(TaskCompletionSource<bool> requestCleanupTcs,
                                                                              TaskCompletionSource<bool> finishedTcs)
        {
            // Signals the engine thread to shut down and then blocks the exiting thread until
            // Cef.Shutdown has finished or failed.
            return (_, _1) =>
            {
                requestCleanupTcs.SetResult(true);
                try
                {
                    finishedTcs.Task.Wait();
                }
                catch (Exception e)
                {
                    MainAppNotify.NotifyNoDialogDebug("Failed to shutdown CefSharp library", e);
                }
            };
        }
        /// <summary>
        /// Builds the body of the engine thread: initialize, report the result, then sleep until
        /// cleanup is requested.
        /// </summary>
        private static ThreadStart CreateCefSharpInitializationThreadFunction(TaskCompletionSource<bool> initializedTcs,
                                                                              TaskCompletionSource<bool> requestCleanupTcs,
                                                                              TaskCompletionSource<bool> finishedTcs)
        {
            // https://github.com/cefsharp/CefSharp/wiki/General-Usage#appdomain---appdomain-terminated-exception
            return () =>
            {
                try
                {
                    CefSettings settings = new CefSettings();
                    settings.WindowlessRenderingEnabled = true;
                    settings.CefCommandLineArgs.Add(CefDisableGpuVsyncArg, CefArgEnabledValue);
                    settings.CefCommandLineArgs.Add(CefDisableGpuArg, CefArgEnabledValue);
                    settings.CefCommandLineArgs.Add(CefDisableGpuCompositingArg, CefArgEnabledValue);
                    Cef.Initialize(settings);
                    // Releases the caller that is blocked in InitializeCefSharpIfNecessary.
                    initializedTcs.SetResult(true);
                }
                catch(Exception initializationException)
                {
                    // Passing the exception on makes the caller's Wait throw instead of blocking
                    // forever.
                    initializedTcs.SetException(initializationException);
                }
                // Runs even after a failed initialization, so Cef.Shutdown is still called on the
                // same thread that called Cef.Initialize.
                try
                {
                    requestCleanupTcs.Task.Wait();
                    // Off UI Thread :-)
                    Cef.Shutdown();
                    finishedTcs.SetResult(true);
                }
                catch(Exception cleanupException)
                {
                    // Hands the shutdown error to the exit handler, which is waiting on
                    // finishedTcs.
                    finishedTcs.SetException(cleanupException);
                }
            };
        }
        /// <summary>
        /// Set after the copy has finished. A second caller waits while the first copy is still
        /// running, and a failed copy is tried again on the next call.
        /// </summary>
        private static volatile bool _copied = false;
        /// <summary>
        /// Serializes copies, so a second caller waits until the first copy is complete.
        /// </summary>
        private static readonly object _copyLock = new object();
        /// <summary>
        /// File names that are written only when missing: a copy that already exists on disk is
        /// kept, while every other resource is overwritten on each copy.
        /// </summary>
        private static readonly HashSet<string> _fileIgnoreList = new HashSet<string> { "quick_steps_category", "ButtonData.xml"};


        /// <summary>
        /// Writes every manifest resource whose name contains baseNameSpace into folder, using the
        /// rest of the name as the file name. For example,
        /// "CalroVex.Common.VisualMethodBuilder.BlocklyFiles.index.html" with base
        /// "CalroVex.Common.VisualMethodBuilder.BlocklyFiles." becomes folder\index.html. Dots left
        /// in the name stay in the file name and are not turned into subfolders.
        /// </summary>
        private static void WriteFiles(string folder, string baseNameSpace)
        {
            Directory.CreateDirectory(folder);
            foreach(string resource in Assembly.GetExecutingAssembly().GetManifestResourceNames().Where(resourceName => resourceName.Contains(baseNameSpace)))
            {
                using(Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
                {
                    string resourceName = Path.Combine(folder, resource.Substring(baseNameSpace.Length));                                        
                    var fileName = Path.GetFileName(resourceName);
                    var isIgnore = _fileIgnoreList.Contains(fileName);
                    if (isIgnore && File.Exists(resourceName)) continue;
                   
                    // FileMode.Create truncates an existing file before the resource is copied
                    // over it.
                    using (FileStream stream2 = new FileStream(resourceName, FileMode.Create, FileAccess.Write)) { stream.CopyTo(stream2); }
                }
            }
        }
        /// <summary>
        /// If any WriteFiles call throws, _copied stays false, so the next call copies everything
        /// again; files written before the failure stay on disk.
        /// </summary>
        public static void CopyFilesIfNecessary()
        {
            if(_copied)
                return;
            lock(_copyLock)
            {
                if(_copied)
                    return;
                WriteFiles(BlocklyRoot, "CalroVex.Common.VisualMethodBuilder.BlocklyFiles.");
                WriteFiles(TAPyRoot, "CalroVex.Common.VisualMethodBuilder.TAPyLib.");
                WriteFiles(SettingsRoot, "CalroVex.Common.VisualMethodBuilder.Settings.");
                WriteFiles(ExamplesRoot, "CalroVex.Common.VisualMethodBuilder.Examples.");
                WriteFiles(Path.Combine(MethodBuilderRoot, "Help"), "CalroVex.Common.VisualMethodBuilder.Help.");
                // Set only after all five folders have been written.
                _copied = true;
            }
        }

        /// <summary>
        /// Starts the browser engine and copies the page files when not done yet, then has
        /// createBrowser make a browser on the Blockly page (with the messages of the program's
        /// language) and binds an object whose onBlocklyChanged() the page calls on each change.
        /// </summary>
        public static T CreateAndInitializeWebBrowser<T>(Action onBlocklyChanged, Func<string, T> createBrowser) where T : IWebBrowser
        {
            // The engine must be running before createBrowser builds a browser, and the files must
            // be on disk before index.html is read.
            InitializeCefSharpIfNecessary();
            CopyFilesIfNecessary();
            string page = AddMessagesFileToHtml(Path.Combine(BlocklyRoot, "index.html"), true);
            T browser = createBrowser(page);
            // The page reaches this object through the name "blocklyHost" and calls its
            // onBlocklyChanged method.
            browser.JavascriptObjectRepository.Register("blocklyHost", new BlocklyHost(onBlocklyChanged));
            return browser;
        }

        /// <summary>
        /// The object the Blockly page calls when its blocks change.
        /// </summary>
        public sealed class BlocklyHost
        {
            private readonly Action _onBlocklyChanged;

            public BlocklyHost(Action onBlocklyChanged)
            {
                _onBlocklyChanged = onBlocklyChanged;
            }

            public void onBlocklyChanged()
            {
                // A null action is accepted, and the call then does nothing.
                _onBlocklyChanged?.Invoke();
            }
        }

        /// <summary>
        /// Reads the page, finds the first line that contains the marker, overwrites the line after
        /// it with a script tag for the chosen locale, and writes the result to filename + ".html".
        /// The source file is not changed, so the marker is found again on every call. First throws
        /// InvalidOperationException if no line contains the marker. For example, with UI culture
        /// "de-DE" and doLocalization true, the tag is "&lt;script src='de.js'&gt;&lt;/script&gt;";
        /// with doLocalization false it is always "en".
        /// </summary>
        private static string AddMessagesFileToHtml(string filename, bool doLocalization = false)
        {
            string locale = "en";
            if (doLocalization)
            {
                // Use the language that the program is running in.  This will be something like "en" or "en-us".
                // We use TwoLetterISOLanguageName to strip out the extra stuff.
                if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName != "en")
                {
                    locale = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
                }
            }
            // The relative src resolves against the folder of the written page, which here is
            // BlocklyRoot.
            string script = string.Format("<script src='{0}.js'></script>", locale);
            string[] lines = File.ReadAllLines(filename);
            int insertLine = lines.Select((line, index) => (line, index)).First(pair => pair.line.IndexOf("INSERT MESSAGES FILE HERE", StringComparison.Ordinal) != -1).index + 1;
            // The line after the marker is replaced, not pushed down, so the page needs a
            // placeholder line there.
            lines[insertLine] = script;
            File.WriteAllLines(filename + ".html", lines);
            return filename + ".html";
        }
    }
}
