// Stand-in for CefSharp (CefSharp.WinForms and CefSharp.OffScreen, the embedded Chromium
// browser): the engine start-up calls, and browsers that take an address, raise the load events
// the callers wait for and show the address as text. There is no web engine: pages are not
// rendered and scripts are not run, so every script evaluation answers Success = false with a
// message saying so.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CefSharp
{
    public class CefSettingsBase
    {
        public bool WindowlessRenderingEnabled { get; set; }
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }

    public static class Cef
    {
        /// <summary>
        /// Always returns true and starts nothing here; in CefSharp it starts the Chromium engine
        /// and returns false when that fails.
        /// </summary>
        public static bool Initialize(CefSettingsBase settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));
            return true;
        }

        /// <summary>
        /// Empty here; in CefSharp it shuts the engine down.
        /// </summary>
        public static void Shutdown()
        {
        }
    }

    public class JavascriptResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }

    public interface IFrame
    {
        bool IsMain { get; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IFrame frame)
        {
            Frame = frame;
        }

        public IFrame Frame { get; }
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(bool isLoading)
        {
            IsLoading = isLoading;
        }

        public bool IsLoading { get; }
    }

    /// <summary>Handles the browser's context menu.</summary>
    public interface IContextMenuHandler
    {
    }

    /// <summary>The objects a page's scripts may call, by the name they are bound under.</summary>
    public interface IJavascriptObjectRepository
    {
        void Register(string name, object objectToBind);
    }

    internal sealed class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public void Register(string name, object objectToBind)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            if (objectToBind == null)
                throw new ArgumentNullException(nameof(objectToBind));
            if (_objects.ContainsKey(name))
                throw new ArgumentException("An object is already bound under the name " + name + ".", nameof(name));
            _objects.Add(name, objectToBind);
        }
    }

    public interface IWebBrowser : IDisposable
    {
        IJavascriptObjectRepository JavascriptObjectRepository { get; }
        event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        Task<JavascriptResponse> EvaluateScriptAsync(string script);
        Task<JavascriptResponse> EvaluateScriptAsync(string methodName, params object[] args);
    }

    /// <summary>The page load and script answers shared by both browsers.</summary>
    internal sealed class BrowserCore
    {
        private sealed class MainFrame : IFrame
        {
            public bool IsMain => true;
        }

        internal string Address { get; set; } = string.Empty;

        /// <summary>Raises the events of a page load of the current address.</summary>
        internal void RaiseLoad(object sender, EventHandler<LoadingStateChangedEventArgs> loadingStateChanged, EventHandler<FrameLoadEndEventArgs> frameLoadEnd)
        {
            loadingStateChanged?.Invoke(sender, new LoadingStateChangedEventArgs(true));
            frameLoadEnd?.Invoke(sender, new FrameLoadEndEventArgs(new MainFrame()));
            loadingStateChanged?.Invoke(sender, new LoadingStateChangedEventArgs(false));
        }

        /// <summary>
        /// Both EvaluateScriptAsync overloads of both browsers end here, so no script is ever run;
        /// in CefSharp the script runs in the page and can succeed.
        /// </summary>
        internal static Task<JavascriptResponse> NoScriptEngine(string script)
        {
            return Task.FromResult(new JavascriptResponse
            {
                Success = false,
                Message = "No script engine: the browser stand-in cannot run \"" + script + "\".",
            });
        }
    }
}

namespace CefSharp.WinForms
{
    public class CefSettings : CefSettingsBase
    {
    }

    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly BrowserCore _core = new BrowserCore();

        public ChromiumWebBrowser(string address)
        {
            _core.Address = address ?? string.Empty;
            SetStyle(ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Window;
        }

        public event EventHandler IsBrowserInitializedChanged;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        public bool IsBrowserInitialized { get; private set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        /// <summary>There are no developer tools without a web engine.</summary>
        public void ShowDevTools()
        {
        }

        public Task<JavascriptResponse> EvaluateScriptAsync(string script) => BrowserCore.NoScriptEngine(script);

        public Task<JavascriptResponse> EvaluateScriptAsync(string methodName, params object[] args) => BrowserCore.NoScriptEngine(methodName);

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (IsBrowserInitialized)
                return;
            IsBrowserInitialized = true;
            IsBrowserInitializedChanged?.Invoke(this, EventArgs.Empty);
            // The load events fire at once, on the thread that created the handle; in CefSharp
            // they come later and from a thread other than the UI one.
            _core.RaiseLoad(this, LoadingStateChanged, FrameLoadEnd);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, _core.Address, Font, ClientRectangle, SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}

namespace CefSharp.WinForms.Internals
{
    /// <summary>Helpers of the WinForms browser for controls.</summary>
    public static class ControlExtensions
    {
    }
}

namespace CefSharp.OffScreen
{
    public class ChromiumWebBrowser : IWebBrowser
    {
        private readonly BrowserCore _core = new BrowserCore();
        private bool _created;

        public ChromiumWebBrowser(string address = "", bool automaticallyCreateBrowser = true)
        {
            _core.Address = address ?? string.Empty;
            // The load events fire inside the constructor here, before a caller can subscribe to
            // them; in CefSharp the page loads afterwards, so handlers added after construction
            // still see them.
            if (automaticallyCreateBrowser)
                CreateBrowser();
        }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        public void CreateBrowser()
        {
            if (_created)
                throw new InvalidOperationException("The browser has already been created.");
            _created = true;
            _core.RaiseLoad(this, LoadingStateChanged, FrameLoadEnd);
        }

        public Task<JavascriptResponse> EvaluateScriptAsync(string script) => BrowserCore.NoScriptEngine(script);

        public Task<JavascriptResponse> EvaluateScriptAsync(string methodName, params object[] args) => BrowserCore.NoScriptEngine(methodName);

        public void Dispose()
        {
        }
    }
}
