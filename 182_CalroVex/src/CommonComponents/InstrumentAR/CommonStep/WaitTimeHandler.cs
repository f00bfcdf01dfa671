/*
 * Waits a fixed number of seconds, or until a given UTC time, through
 * Instrument.Comms.WaitForEvent with Event1, Event2 and a timeout. When ShowTimeToGo is set, an
 * idle-scheduler callback every 500 ms updates the elapsed time in the status pool for a
 * countdown. The callback is removed when the wait ends and again when the handler is disposed.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;
using static CalroVex.Utils.MainApp;
using StatusControlDisplayItems = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.StatusControlDisplayItems;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    internal class WaitTimeHandler : WaitHandlerBase
    {
        private const int RepeatingIdleTaskType = 5;
        private DateTime _timeStarted;
        
        public WaitTimeHandler(double timeToWait, string statusText, AllowUserOverride overrideAllowed, ArInstrument instrument) : base(statusText, overrideAllowed, instrument)
        {
            this.TimeToWait = timeToWait;
        }

        public WaitTimeHandler(DateTime timeToWaitUntil, string statusText, AllowUserOverride overrideAllowed, ArInstrument instrument) : base(statusText, overrideAllowed, instrument)
        {
            // Converted to seconds once, at construction. A time already past gives zero or less,
            // and PerformWait then returns at once without waiting.
            this.TimeToWait = (timeToWaitUntil - DateTime.UtcNow).TotalSeconds;
        }

        /// <summary>
        /// Writes the whole seconds elapsed since PerformWait started; the StatusTimeTaken setter
        /// also refreshes time left.
        /// </summary>
        public void OnIdleTick(object sender, EventArgs e)
        {
            this.StatusTimeTaken = (int)(DateTime.UtcNow - this._timeStarted).TotalSeconds;
        }

        protected override void BeforeWait()
        {
            using (Transaction.On(this.Instrument.StatusScalarPool))
            {
                if (this.StatusText != null)
                {
                    this.StatusText1 = this.StatusText;
                }

                // Replace starts from DefaultStatusDisplay and Merge adds to the current flags,
                // with Replace winning if both are set. Text, countdown and override flags are
                // then added. The display is left unchanged when StatusUpdateRequired is None.
                var statusDisplay = this.StatusDisplay;
                this.OriginalStatusDisplay = this.StatusDisplay;
                if (this.StatusUpdateRequired != StatusDisplaySettingsUpdates.None)
                {
                    if ((this.StatusUpdateRequired & StatusDisplaySettingsUpdates.Replace) != 0)
                    {
                        statusDisplay = this.DefaultStatusDisplay;
                        if (!string.IsNullOrEmpty(this.StatusText))
                        {
                            statusDisplay |= StatusControlDisplayItems.Text1;
                        }

                        if (this.ShowTimeToGo)
                        {
                            statusDisplay |= StatusControlDisplayItems.Text1 | StatusControlDisplayItems.TimeToGo;
                        }
                    }
                    else if ((this.StatusUpdateRequired & StatusDisplaySettingsUpdates.Merge) != 0)
                    {
                        statusDisplay |= this.DefaultStatusDisplay;
                        if (!string.IsNullOrEmpty(this.StatusText))
                        {
                            statusDisplay |= StatusControlDisplayItems.Text1;
                        }

                        if (this.ShowTimeToGo)
                        {
                            statusDisplay |= StatusControlDisplayItems.Text1 | StatusControlDisplayItems.TimeToGo;
                        }
                    }

                    if (this.OverrideAllowed == AllowUserOverride.Yes)
                    {
                        statusDisplay |= StatusControlDisplayItems.Override;
                    }

                    if (this.ShowTimeToGo)
                    {
                        // The total shown is the wait truncated to whole seconds, so 90.7 s shows
                        // 90.
                        this.StatusTotalTime = (int)this.TimeToWait;
                        this.StatusTimeTaken = 0;
                    }

                    this.StatusDisplay = statusDisplay;
                }
            }
        }

        protected override ActualCommsError PerformWait()
        {
            ActualCommsError commsError = ActualCommsError.NoError;
            if (this.TimeToWait > 0.0)
            {
                try
                {
                    if (this.ShowTimeToGo)
                    {
                        App.IdleScheduler.AddClientForIdleProcessing(RepeatingIdleTaskType, new TimeSpan(0, 0, 0, 0, 500), this.OnIdleTick);
                    }

                    this._timeStarted = DateTime.UtcNow;
                    // The timeout is in milliseconds, so 2.5 s becomes 2500. Only a UserAborted
                    // reason turns into a UserAbort comms error; other reasons return no error.
                    this.TerminationReason = Instrument.Comms.WaitForEvent(this.Event1, this.Event2, true, (int)(this.TimeToWait * 1000.0));
                    if (this.TerminationReason == WaitTerminationReason.UserAborted)
                    {
                        commsError = ActualCommsError.UserAbort;
                    }
                }
                finally
                {
                    // The finally block removes the idle callback even if the wait throws.
                    if (this.ShowTimeToGo)
                    {
                        App.IdleScheduler.RemoveClientForIdleProcessing(this.OnIdleTick);
                    }
                }
            }

            return commsError;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the callback here as well, covering a handler disposed while a countdown
                // was registered.
                App.IdleScheduler.RemoveClientForIdleProcessing(this.OnIdleTick);
            }

            base.Dispose(disposing);
        }
    }
}
