/*
 * Hosts a Chromium browser running a Blockly editor as a document tab. When the main frame
 * finishes loading and the settings say a file was loaded, the saved block XML is pushed into the
 * page through loadXML, and OnBlocklyLoaded is raised if that succeeds. onBlocklyChanged marks the
 * document dirty but filters out the burst of changes from the initial load. BlocklyContent and
 * GeneratePythonSourceFromCurrentUIState read toXML() and toPython() from the page and block until
 * it answers.
 */
namespace CalroVex.CommonComponents.UI
{
    using CefSharp;
    using CefSharp.WinForms;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using Utils;
    using System.Threading.Tasks;

    public class BlocklyTab : DocTabBase
    {
        public delegate void BlockLoadedEventHandler();
        public event BlockLoadedEventHandler OnBlocklyLoaded;

        private Stopwatch _stopwatch = new Stopwatch();
        private bool _loaded = false;
        private readonly BlocklyViewSettings _viewSettings;

        public const string KeyStr = "VisualMethodBuilder";

        public ChromiumWebBrowser _browser;

        public BlocklyTab(IAppDoc doc, IAppViewSettings settings) : base(doc, settings)
        {
            Title = "Blocks";
            _viewSettings = settings as BlocklyViewSettings;
            if (_viewSettings != null)
            {
                _viewSettings.ConnectView(this, null);
            }

            this.InitializeComponent();
            VisibleChanged += BlocklyTabVisibleChanged;
        }

        /// <summary>
        /// The loadXML call runs on a pool thread, so OnBlocklyLoaded is raised there; a failure is
        /// only reported through a debug notification and the event is not raised.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            _browser = BlocklyCopySingleton.CreateAndInitializeWebBrowser<ChromiumWebBrowser>(onBlocklyChanged, path => new ChromiumWebBrowser(path));
            _browser.IsBrowserInitializedChanged += (s, a) =>
            {
                if (_viewSettings.ShowDevTools)
                    _browser.ShowDevTools();
            };
            _browser.FrameLoadEnd += (me, parms) =>
            {
                if (parms.Frame.IsMain && ((BlocklyViewSettings)Settings).FileLoaded)
                {
                    Task.Factory.StartNew(async () =>
                   {
                       try
                       {
                           var response = await _browser.EvaluateScriptAsync("loadXML", ((BlocklyViewSettings)Settings).BlocklyContent).ConfigureAwait(false);
                           if (!response.Success)
                           {
                               throw new Exception($"Failed to execute the loadXML javascript function: {response.Message}");
                           }
                       }
                       catch (Exception e)
                       {
                           MainAppNotify.NotifyNoDialogDebug("Failed to load the blockly xml into the browser", e);
                           return;
                       }
                       OnBlocklyLoaded?.Invoke();
                   });
                }
            };
            _browser.LoadingStateChanged += (me, parms) =>
            {
                if (parms.IsLoading == false)
                {
                    Console.WriteLine("ISLOADING == FALSE");
                }
                else
                {
                    Console.WriteLine("ISLOADING == TRUE");
                }
            };

            _browser.Dock = System.Windows.Forms.DockStyle.Fill;
            _browser.MenuHandler = new ContextMenuHelper();
            Controls.Add(_browser);
            Name = KeyStr;
            Dock = DockStyle.None;
            ResumeLayout(false);
            BackColor = SystemColors.Window;
        }

        /// <summary>
        /// Dirty is set first on every change. Until the filter ends, a change less than two
        /// seconds after the previous one clears Dirty and restarts the timer. The first change
        /// after a gap of two seconds or more keeps Dirty, drops the stopwatch and ends the filter.
        /// Example: changes at 0, 0.5 and 1.2 seconds leave the document clean, and one at 4
        /// seconds marks it dirty.
        /// </summary>
        public void onBlocklyChanged()
        {
            Console.WriteLine("CHANGED:");
            Doc.Dirty = true;

            if ( _loaded )
            {
                return;
            }

            _stopwatch.Start();

            if (_stopwatch.Elapsed.TotalSeconds < 2)
            {
                _stopwatch.Restart();
                Doc.Dirty = false;
            }
            else
            {
                _stopwatch.Stop();
                _stopwatch = null;
                _loaded = true;
            }
            
        }

        private void BlocklyTabVisibleChanged(object sender, EventArgs e)
        {
        }

        public string BlocklyContent
        {
            get
            {
                return this.ExecuteJavascriptAndReturnStringResult("toXML()");
            }
        }

        public string GeneratePythonSourceFromCurrentUIState()
        {
            return this.ExecuteJavascriptAndReturnStringResult("toPython()");
        }

        /// <summary>
        /// Evaluates the script on a pool thread and blocks on Task.Result until it finishes; a
        /// null result comes back as the text "null", and a failure is rethrown wrapped in an
        /// AggregateException.
        /// </summary>
        private string ExecuteJavascriptAndReturnStringResult(string javascript)
        {
            TaskCompletionSource<string> javascriptTcs = new TaskCompletionSource<string>();
            Task.Run(async () =>
            {
                try
                {
                    var response = await _browser.EvaluateScriptAsync(javascript).ConfigureAwait(false);
                    if (response.Success)
                    {
                        javascriptTcs.SetResult(response.Result?.ToString() ?? "null");
                    }
                    else
                    {
                        throw new Exception($"Failed to execute the {javascript} javascript due to error: {response.Message}");
                    }
                }
                catch (Exception e)
                {
                    javascriptTcs.SetException(e);
                }
            });
            return javascriptTcs.Task.Result;
        }

        public override void OnViewActivated(bool viewTypeChanged)
        {
        }

        public void LoadSettings()
        {
        }

        public string GetLanguage()
        {
            return "English";
        }

        public void SaveSettings()
        {
        }

        public static IAppViewSettings CreateDefaultViewSettings()
        {
            var view = new BlocklyViewSettings();
            view.ShowDevTools = ScriptDocumentManager.Instance().ShowDevTools;
            return view;
        }

        public override void RefreshFromSettings()
        {
            LoadSettings();
        }

        private delegate void NoParametersDelegate();
    }

}
