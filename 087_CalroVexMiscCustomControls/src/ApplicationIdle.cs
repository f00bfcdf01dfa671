using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.Misc.CustomControls.ApplicationIdleData;

namespace CalroVex.Misc.CustomControls
{
    /// <summary>
    /// Watches the application's keyboard and mouse messages. Activity raises Activity; when no
    /// activity has been seen for IdleTime, Idle is raised once until the next activity.
    /// </summary>
    public class ApplicationIdle : Component, IMessageFilter
    {
        private readonly Timer _timer = new Timer { Interval = 250 };
        private DateTime _lastActivity = DateTime.Now;
        private bool _isIdle;
        private bool _started;

        public ApplicationIdle()
        {
            _timer.Tick += TimerTick;
        }

        /// <summary>Time without user activity after which the application counts as idle.</summary>
        public TimeSpan IdleTime { get; set; } = TimeSpan.FromMinutes(1);

        /// <summary>Time before the idle point from which the idle is about to start.</summary>
        public TimeSpan WarnTime { get; set; }

        public event EventHandler Idle;

        public event EventHandler<ActivityEventArgs> Activity;

        public void Start()
        {
            if (_started)
            {
                return;
            }
            _started = true;
            _lastActivity = DateTime.Now;
            _isIdle = false;
            Application.AddMessageFilter(this);
            _timer.Start();
        }

        public void Stop()
        {
            if (!_started)
            {
                return;
            }
            _started = false;
            _timer.Stop();
            Application.RemoveMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (Enum.IsDefined(typeof(ActivityMessages), m.Msg))
            {
                _lastActivity = DateTime.Now;
                _isIdle = false;
                Activity?.Invoke(this, new ActivityEventArgs((ActivityMessages)m.Msg));
            }
            return false;
        }

        private void TimerTick(object sender, EventArgs e)
        {
            if (!_isIdle && DateTime.Now - _lastActivity >= IdleTime)
            {
                _isIdle = true;
                Idle?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();
                _timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
