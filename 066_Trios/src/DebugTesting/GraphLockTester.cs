/*
 * A process-wide singleton that, once started, runs every 100 ms on a timer thread. On each run it
 * asks the active view's graph tab, if there is one, to update its delayed-update state. A
 * lock-guarded flag makes any tick that arrives while another is still running return at once, so
 * the work never overlaps.
 */
using System.Timers;

namespace Trios.DebugTesting
{
    public sealed class GraphLockTester
    {
        private static readonly GraphLockTester LocalInstance = new GraphLockTester();
        Timer _timer;
        private bool _processing = false;
        private readonly object _processingLock = new object();

        private GraphLockTester()
        {
        }

        public static GraphLockTester Instance
        {
            get { return LocalInstance; }
        }

        /// <summary>
        /// True until Start has run. Nothing here stops or clears the timer, so the value stays
        /// false from then on.
        /// </summary>
        public bool CanStart
        {
            get { return (_timer == null); }
        }


        public void Start()
        {
            // AutoReset is left at its default of true, so the handler keeps firing every 100 ms.
            _timer = new Timer { Interval = 100 };
            _timer.Start();
            _timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
        }

        void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on thread-pool threads, so this flag is checked and set under a lock.
            lock (_processingLock)
            {
                if (_processing)
                {
                    return;
                }
                _processing = true;
            }
            try
            {
                if (null != EuphylliaAppWrap.Instance.ActiveView)
                {
                    if (EuphylliaAppWrap.Instance.ActiveView.Settings.PhysicalView is DocTabs.GraphTab)
                    {
                        (EuphylliaAppWrap.Instance.ActiveView.Settings.PhysicalView as DocTabs.GraphTab).UpdateDelayedUpdateEnabled();
                    }
                }
            }
            finally
            {
                lock (_processingLock)
                {
                    _processing = false;
                }
            }
        }
    }

}
