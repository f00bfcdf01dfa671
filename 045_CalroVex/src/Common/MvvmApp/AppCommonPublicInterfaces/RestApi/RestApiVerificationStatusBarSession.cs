/*
 * Puts a text label and an animated progress bar in the main window status bar for one
 * verification run, and removes them on Dispose. The host is taken from MainApp.App. When that
 * object is not an IStatusBarHost, every item field stays null and the session does nothing
 * visible. The progress bar and its timer are set up only when a marshalling delegate is supplied.
 * Timer ticks run on pool threads, and each bar update is posted through that delegate.
 */
using System;
using System.Threading;
using CalroVex.Utils;

namespace CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi
{
    /// <summary>
    /// Shows progress in the main window status bar while a verification Python process runs (if the host does not implement <see cref="IStatusBarHost"/>, no-op).
    /// </summary>
    public sealed class RestApiVerificationStatusBarSession : IDisposable
    {
        private readonly IStatusBarLabel _label;

        private readonly IStatusBarProgress _progress;

        private readonly Timer _timer;

        private readonly Action<Action> _marshalToUiThread;

        /// <summary>
        /// Cycled by the timer as an animation value; it does not track the script's real progress.
        /// </summary>
        private double _phase;

        /// <summary>
        /// Volatile so timer threads and marshalled callbacks see a Dispose made on another thread.
        /// </summary>
        private volatile bool _disposed;

        public RestApiVerificationStatusBarSession(string instrumentHint, Action<Action> marshalToUiThread)
        {
            _marshalToUiThread = marshalToUiThread;

            IStatusBarHost host = MainApp.App as IStatusBarHost;
            if (host == null)
            {
                return;
            }

            string hintSuffix = string.IsNullOrWhiteSpace(instrumentHint) ? "" : " (" + instrumentHint.Trim() + ")";

            _label = host.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel;
            if (_label != null)
            {
                _label.Add(StatusBarPosition.Left);
                _label.Visible = true;
                _label.Text = "REST API verification" + hintSuffix + ": running Python… (see console window for output)";
            }

            _progress = host.CreateNewStatusBarItem(StatusBarItem.Progress) as IStatusBarProgress;
            if (_progress != null && marshalToUiThread != null)
            {
                _progress.Add(StatusBarPosition.Left);
                _progress.Visible = true;
                _progress.PercentComplete = 0;
                _timer = new Timer(OnTimerTick, null, TimeSpan.FromMilliseconds(450), TimeSpan.FromMilliseconds(450));
            }
        }

        private void OnTimerTick(object state)
        {
            if (_disposed)
            {
                return;
            }

            // Worked example: from 0 it goes 6, 12 … 90, then 96 exceeds 95 and wraps to 5. After
            // that it runs 5, 11 … 95 and wraps again, so one loop is 16 ticks of 450 ms.
            _phase += 6;
            if (_phase > 95)
            {
                _phase = 5;
            }

            try
            {
                _marshalToUiThread?.Invoke(delegate
                {
                    // Checked again on the UI thread, because a tick queued before Dispose can run
                    // after the items were removed.
                    if (_disposed || _progress == null)
                    {
                        return;
                    }

                    _progress.PercentComplete = _phase;
                });
            }
            catch
            {
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // Set before the timer is stopped, so a tick already in progress returns early.
            _disposed = true;
            _timer?.Dispose();

            void RemoveFromStatusBar()
            {
                try
                {
                    _progress?.Remove();
                }
                catch
                {
                }

                try
                {
                    _label?.Remove();
                }
                catch
                {
                }
            }

            // Removal goes through the UI thread when possible. If the marshaller throws, removal
            // is tried directly on the current thread.
            try
            {
                if (_marshalToUiThread != null)
                {
                    _marshalToUiThread(RemoveFromStatusBar);
                }
                else
                {
                    RemoveFromStatusBar();
                }
            }
            catch
            {
                RemoveFromStatusBar();
            }
        }
    }
}
