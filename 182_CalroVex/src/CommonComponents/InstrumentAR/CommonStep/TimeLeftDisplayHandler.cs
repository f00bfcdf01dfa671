/*
 * Keeps a time-taken and time-left display up to date for a timed step. Start registers a
 * half-second idle callback that writes elapsed and remaining whole seconds to the supplied
 * source; Stop and Dispose remove it. Suspend banks the elapsed seconds and freezes the count, and
 * Resume restarts the clock from now, so the shown time is banked time plus time since the last
 * resume.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    class TimeLeftDisplayHandler : IDisposable
    {
        /// <summary>
        /// The source starts at zero taken and the full MaxTime left before any tick.
        /// </summary>
        public TimeLeftDisplayHandler(ITimeLeftSupport timeLeftSource, DateTime startTime, int maxTime)
        {
            CheckParameter.ForNull(timeLeftSource, null);
            TimeLeftSource = timeLeftSource;
            StartTime = startTime;
            MaxTime = maxTime;
            TimeLeftSource.StatusTimeTaken = 0;
            TimeLeftSource.StatusTimeLeft = MaxTime;
        }

        protected TimeLeftDisplayHandler()
        {
        }

        public DateTime StartTime { get; set; }
        bool Started { get; set; }
        ITimeLeftSupport TimeLeftSource { get; set; }
        int MaxTime { get; set; }
        bool Suspended { get; set; }
        DateTime SuspendedAt { get; set; }
        double TimeBeforeSuspension { get; set; }

        /// <summary>
        /// Repeated Start calls register the callback once; starting again after Stop clears any
        /// banked time.
        /// </summary>
        public void Start()
        {
            if (!Started)
            {
                Suspended = false;
                TimeBeforeSuspension = 0;
                App.IdleScheduler.AddClientForIdleProcessing(5, TimeSpan.FromMilliseconds(500), OnIdleTick);
                Started = true;
            }
        }

        public void Stop()
        {
            App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);
            Started = false;
        }

        /// <summary>
        /// Elapsed seconds since StartTime are banked in whole seconds, so 12.8 s banks 12.
        /// </summary>
        public void Suspend()
        {
            Suspended = true;
            SuspendedAt = DateTime.UtcNow;
            int timeThusFar = (int)(DateTime.UtcNow - StartTime).TotalSeconds;
            TimeBeforeSuspension += timeThusFar;
        }

        public void Resume()
        {
            StartTime = DateTime.UtcNow;
            Suspended = false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With 12 s banked, 5.4 s since Resume and MaxTime 60, time taken shows 17 and time left
        /// 43; time left never goes below zero.
        /// </summary>
        void OnIdleTick(object sender, EventArgs e)
        {
            double estimatedTimeThusFar = 0;
            if (!Suspended)
            {
                estimatedTimeThusFar = (DateTime.UtcNow - StartTime).TotalSeconds;
            }
            estimatedTimeThusFar += TimeBeforeSuspension;
            if (estimatedTimeThusFar >= 0 && TimeLeftSource is not null)
            {
                TimeLeftSource.StatusTimeTaken = (int)estimatedTimeThusFar;
                int timeLeft = MaxTime - (int)estimatedTimeThusFar;
                TimeLeftSource.StatusTimeLeft = timeLeft >= 0 ? timeLeft : 0;
            }
        }

        void Dispose(bool disposing)
        {
            if (disposing)
            {
                App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);
                TimeLeftSource = null;
            }
        }
    }
}
