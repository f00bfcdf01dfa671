/*
 * Shows a WPF progress window that runs one unit of work on a background task and closes itself
 * when that work ends. Both constructors initialize and show the window, so a modal constructor
 * returns only after the window has closed. The first content render starts the task, which runs
 * either the supplied action or the business logic, passing this window so it can set MessageText
 * and PercentDone. The task's finally block marks the window finished and closes it on the UI
 * thread. An optional callback is polled on its own thread, gated by an event set on load; closing
 * cancels that thread and joins it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Threading.Tasks;
using System.Threading;

namespace CalroVex.Utils
{
    public partial class PerformTaskProgressView : Window, IPerformTaskProgressUI
    {
        private readonly IPerformTaskWithProgressUI _businessLogic;
        private readonly Action _action;

        /// <summary>
        /// The returned text becomes MessageText. A null or empty result shows the Working resource
        /// string instead.
        /// </summary>
        public delegate string ReportProgressCallback();
        private ReportProgressCallback _reportProgressCallback;
        private Thread _reportProgressCallbackThread;
        private CancellationTokenSource _reportProgressCallbackTokenSource;
        private double _reportProgressCallbackTimeIntervalMs;
        /// <summary>
        /// Starts unset. The polling thread waits on it until Window_Loaded sets it, so no message
        /// is pushed before the window has loaded.
        /// </summary>
        private ManualResetEvent _reportProgressEvent;

        private string _messageText;

        /// <summary>
        /// Set only on the UI thread just before the window closes itself. Until then
        /// Window_Closing cancels every close request.
        /// </summary>
        private bool Finished { get; set; }

        public string MessageText
        {
            get { return _messageText; }
            // Can be called from any thread. On the UI thread the label is set directly; otherwise
            // the update is queued with BeginInvoke and the caller does not wait.
            set
            {
                _messageText = value;
                if (string.IsNullOrEmpty(this._messageText))
                {
                    _messageText = Utils.Properties.Resources.Working;
                }

                // Message is null before InitializeComponent runs, so the text is stored but not
                // yet displayed.
                if (this.Message != null)
                {
                    var dispatcher = this.Message.Dispatcher;
                    if (dispatcher.CheckAccess())
                        this.Message.Content = _messageText;
                    else
                        dispatcher.BeginInvoke(
                            new Action(
                                () =>
                                {
                                    this.Message.Content = _messageText;
                                }));
                }
            }
        }

        private double _percentDone=0;
        public double PercentDone
        {
            get { return _percentDone; }
            // Invoke blocks until the bar and label are updated, then the caller sleeps 200 ms, so
            // each call takes at least that long. The label truncates, so 42.9 shows as 42%.
            set
            {
                _percentDone = value;
                this.ProgressBarControl.Dispatcher.Invoke(
                    (Action)(() =>
                    {
                        this.ProgressBarControl.Value = _percentDone;
                        this.PercentLabel.Content = ((int)_percentDone).ToString() + "%";
                    }));

                // Give the UI thread a chance to eat!   
                System.Threading.Thread.Sleep(200);

            }
        }

        private bool _taskHandled = false;
        private bool _useNonModalDialog = false;
        private TaskCreationOptions _taskCreationOptions = TaskCreationOptions.None;

        public PerformTaskProgressView(IPerformTaskWithProgressUI businessLogic, bool hideProgressBar = false)
        {
            _businessLogic = businessLogic;
            InitializeAndShow(hideProgressBar);
        }

        public PerformTaskProgressView(Action action, bool hideProgressBar = false, bool useNonModalDialog = false, TaskCreationOptions taskCreationOptions = TaskCreationOptions.None, ReportProgressCallback reportProgressCallback = null, double reportProgressTimeIntervalMs = 1000)
        {
            _action = action;
            _useNonModalDialog = useNonModalDialog;
            _taskCreationOptions = taskCreationOptions;
            if (reportProgressCallback != null)
            {
                _reportProgressCallback = reportProgressCallback;
                _reportProgressCallbackTimeIntervalMs = reportProgressTimeIntervalMs;
                // The thread starts here, before the window is shown, but blocks on the event
                // until the window has loaded.
                _reportProgressCallbackThread = new Thread(ReportProgressMain);
                _reportProgressCallbackTokenSource = new CancellationTokenSource();
                _reportProgressEvent = new ManualResetEvent(false);
                this._reportProgressCallbackThread.Start(_reportProgressCallbackTokenSource);
            }
            InitializeAndShow(hideProgressBar);
        }

        /// <summary>
        /// After the load signal, this loop checks the stopwatch continuously. Once at least the
        /// interval has passed, it pushes the callback's result into MessageText and restarts
        /// timing. With the default 1000 ms, the callback runs about once a second until
        /// cancellation.
        /// </summary>
        private void ReportProgressMain(object obj)
        {
            if (obj is CancellationTokenSource cts)
            {
                var ct = cts.Token;
                _reportProgressEvent.WaitOne();
                var stopwatch = Stopwatch.StartNew();
                while (!ct.IsCancellationRequested)
                {
                    if (stopwatch.ElapsedMilliseconds >= _reportProgressCallbackTimeIntervalMs)
                    {
                        this.MessageText = this._reportProgressCallback?.Invoke();
                        stopwatch.Reset();
                        stopwatch.Start();
                    }
                }

                stopwatch.Reset();
                _reportProgressEvent.Dispose();
            }
        }

        /// <summary>
        /// Must run after every field is set, because it reads _useNonModalDialog and, in the modal
        /// case, blocks until the window closes. The business-logic constructor never sets that
        /// flag, so it is always modal.
        /// </summary>
        private void InitializeAndShow(bool hideProgressBar)
        {
            InitializeComponent();

            ProgressBarControl.Visibility = hideProgressBar ? Visibility.Collapsed : Visibility.Visible;
            PercentLabel.Visibility = hideProgressBar ? Visibility.Collapsed : Visibility.Visible;

            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (_useNonModalDialog)
            {
                this.Show();
            }
            else
            {
                this.ShowDialog();
            }
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            // Content can render more than once; _taskHandled ensures only the first render starts
            // the work.
            if (!_taskHandled)
            {
                _taskHandled = true;

                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        if (_action != null)
                        {
                            _action.Invoke();
                        }
                        else
                        {
                            // Reached only when no action was given. The business logic receives
                            // this window to report progress through.
                            _businessLogic.PerformTask(this);
                        }
                    }
                    finally
                    {
                        // Closes the dialog box from the UI thread on completion of task.  (Exceptions cannot be thrown from this thread.)                        
                        this.Dispatcher.Invoke((Action) (() =>
                        {
                            // Finished must be true before Close, or Window_Closing would cancel
                            // this close.
                            Finished = true;
                            Close();
                        }));
                    }
                }, _taskCreationOptions);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Every close request made before the task finishes is cancelled, including the
            // user's.
            if (!Finished)
            {
                // Prevent manual closing of window
                e.Cancel = true;
            }
            else
            {
                CleanupReportProgressThread();
            }
        }

        /// <summary>
        /// Cancel ends the polling loop, and Join waits for the thread to exit before the token
        /// source is disposed. Nothing happens when no callback was supplied.
        /// </summary>
        private void CleanupReportProgressThread()
        {
            if (_reportProgressCallbackThread != null)
            {
                _reportProgressCallbackTokenSource.Cancel();
                _reportProgressCallbackThread.Join();
                _reportProgressCallbackTokenSource.Dispose();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The event exists only when a callback was supplied, hence the null check.
            _reportProgressEvent?.Set();
        }
    }
}
