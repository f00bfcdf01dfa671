/*
 * Waits for a given number of seconds, or until an absolute UTC time, unless the instrument raises
 * one of two events first, while a half-second idle callback writes elapsed whole seconds plus an
 * initial offset into a progress scalar. The callback is added just before the wait and removed in
 * a finally block, and again on Dispose.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.InstrumentARComms;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    class WaitTimeProgressHandler : WaitHandlerBase
    {
        public WaitTimeProgressHandler(double timeToWait, string statusText, AllowUserOverride overrideAllowed, ArInstrument instrument,
                       ScalarPool scalarPool, Guid progressId, int initialProgressTime)
            : base(statusText, overrideAllowed, instrument)
        {
            TimeToWait = timeToWait;
            ScalarPool = scalarPool;
            ProgressId = progressId;
            InitialProgressTime = initialProgressTime;
            ShowTimeToGo = true;
        }

        public WaitTimeProgressHandler(DateTime timeToWaitUntil, string statusText, AllowUserOverride overrideAllowed, ArInstrument instrument,
               ScalarPool scalarPool, Guid progressId, int initialProgressTime)
            : base(statusText, overrideAllowed, instrument)
        {
            // A time already passed gives a wait of zero or less, so PerformWait returns NoError
            // at once.
            TimeToWait = (timeToWaitUntil - DateTime.UtcNow).TotalSeconds;
            ScalarPool = scalarPool;
            ProgressId = progressId;
            InitialProgressTime = initialProgressTime;
            ShowTimeToGo = true;
        }

        DateTime TimeStarted { get; set; }
        int InitialProgressTime { get; set; }
        ScalarPool ScalarPool { get; set; }
        Guid ProgressId { get; set; }

        /// <summary>
        /// Started 7.9 s ago with an initial progress of 20, the scalar becomes 27.
        /// </summary>
        public void OnIdleTick(object sender, EventArgs e)
        {
            ((SuperValue)ScalarPool[ProgressId]).SetValue((int)(DateTime.UtcNow - TimeStarted).TotalSeconds + InitialProgressTime);
        }

        protected override void BeforeWait()
        {
        }

        protected override ActualCommsError PerformWait()
        {
            ActualCommsError error = ActualCommsError.NoError;
            if (TimeToWait > 0)
            {
                try
                {
                    if (ShowTimeToGo)
                    {
                        App.IdleScheduler.AddClientForIdleProcessing(5, TimeSpan.FromMilliseconds(500), OnIdleTick);
                    }
                    TimeStarted = DateTime.UtcNow;
                    // The timeout is in milliseconds, so 2.5 s becomes 2500; Event2 is reported as
                    // a user abort, and any other termination reason leaves NoError.
                    TerminationReason = Instrument.Comms.WaitForEvent(Event1, Event2, true, (int)(TimeToWait * 1000));
                    if (TerminationReason == WaitTerminationReason.Event2)
                    {
                        error = ActualCommsError.UserAbort;
                    }
                }
                finally
                {
                    // Removal sits in finally so it runs even if the wait throws.
                    if (ShowTimeToGo)
                    {
                        App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);
                    }
                }
            }
            return error;
        }

        /// <summary>
        /// Removes the idle callback again so a handler disposed during a wait also drops it, then
        /// lets the base class clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);
            }
            base.Dispose(disposing);
        }
    }
}
