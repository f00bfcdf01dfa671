/*
 * Base for instrument waits that report progress through the instrument's status scalar pool. Wait
 * runs a fixed sequence: CheckRequireWait decides whether to wait, then the current status display
 * is saved, BeforeWait sets up the status, the user-override flag is cleared, PerformWait waits,
 * and AfterWait restores or replaces the display. Derived classes supply BeforeWait and
 * PerformWait and may override the check and the end-of-wait display.
 */
using System;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;
using StatusControlDisplayItems = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.StatusControlDisplayItems;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    internal abstract class WaitHandlerBase : IDisposable
    {
        private EventWaitHandle _event1;

        /// <summary>
        /// Waits built through this constructor do not allow user override.
        /// </summary>
        protected WaitHandlerBase(string statusText, ArInstrument instrument) : this(statusText, AllowUserOverride.No, instrument)
        {
            this.StatusUpdateRequired = StatusDisplaySettingsUpdates.Merge;
        }

        protected WaitHandlerBase(string statusText, AllowUserOverride overrideAllowed, ArInstrument instrument)
        {
            Instrument = instrument;
            this.StatusText = statusText;
            this.OverrideAllowed = overrideAllowed;
            this.DefaultStatusDisplay = StatusControlDisplayItems.Text1;
            this.StatusUpdateRequired = StatusDisplaySettingsUpdates.Merge;
        }

        public string StatusText { get; set; }
        public AllowUserOverride OverrideAllowed { get; set; }
        public WaitTerminationReason TerminationReason { get; protected set; }
        public double TimeToWait { get; set; }
        public bool ShowTimeToGo { get; set; }
        public StatusDisplaySettingsUpdates StatusUpdateRequired { get; set; }
        public StatusControlDisplayItems DefaultStatusDisplay { get; set; }
        public StatusControlDisplayItems StatusDisplayAtEnd { get; set; }
        /// <summary>
        /// Falls back to the instrument's user-override event when none was set and override is
        /// allowed; otherwise it can be null.
        /// </summary>
        public EventWaitHandle Event1 
        { 
            get { return this._event1 ?? this.OverrideEvent; }
            set { _event1 = value; }
        }
        public EventWaitHandle Event2 { get; set; }
        
        protected ArInstrument Instrument { get; set; }

        protected string StatusText1
        {
            get { return Instrument.StatusScalarPool[ScalarIds.StatusText1].GetString(); }
            set { Instrument.StatusScalarPool[ScalarIds.StatusText1].SetValue(value); }
        }

        protected StatusControlDisplayItems StatusDisplay
        {
            get { return (StatusControlDisplayItems)Instrument.StatusScalarPool[ScalarIds.StatusWhatToDisplay].GetInt(); }
            set { using (Transaction.On(this.Instrument.StatusScalarPool)) { this.Instrument.StatusScalarPool[ScalarIds.StatusWhatToDisplay].SetNumericValue((double)value); } }
        }

        protected StatusControlDisplayItems OriginalStatusDisplay { get; set; }

        protected abstract void BeforeWait();
        protected abstract ActualCommsError PerformWait();

        /// <summary>
        /// Element 0 of the StatusTimeTaken value list. Setting it also writes time left as
        /// TimeToWait minus the value, so a 60 s wait with 15 s taken leaves 45.
        /// </summary>
        protected virtual int StatusTimeTaken
        {
            get { return ((ValueList)Instrument.StatusScalarPool[ScalarIds.StatusTimeTaken]).GetInt(0); }
            set
            {
                ((ValueList)Instrument.StatusScalarPool[ScalarIds.StatusTimeTaken]).SetValue(0, value);
                Instrument.StatusScalarPool[ScalarIds.StatusTimeLeft].SetValue(this.TimeToWait - value);
            }
        }

        protected virtual int StatusTimeLeft
        {
            get { return Instrument.StatusScalarPool[ScalarIds.StatusTimeLeft].GetInt(); }
        }

        /// <summary>
        /// Element 1 of the same value list that holds the time taken.
        /// </summary>
        protected virtual int StatusTotalTime
        {
            get { return ((ValueList)Instrument.StatusScalarPool[ScalarIds.StatusTimeTaken]).GetInt(1); }
            set { ((ValueList)Instrument.StatusScalarPool[ScalarIds.StatusTimeTaken]).SetValue(1, value); }
        }

        protected EventWaitHandle OverrideEvent
        {
            get
            {
                EventWaitHandle overrideEvent = null;
                if (this.OverrideAllowed == AllowUserOverride.Yes)
                {
                    overrideEvent = Instrument.UserOverrideEvent;
                }

                return overrideEvent;
            }
        }

        public virtual ActualCommsError Wait()
        {
            bool waitRequired;
            ActualCommsError commsError = this.CheckRequireWait(out waitRequired);
            // A comms error from the check is returned as is, and no status is touched.
            if (commsError.IsNoError & waitRequired)
            {
                // Saved before BeforeWait changes the display, so AfterWait can restore it.
                this.OriginalStatusDisplay = this.StatusDisplay;

                this.BeforeWait();
                // Cleared so that an override left from an earlier wait does not end this one at
                // once.
                Instrument.UserOverridden = false;
                this.TerminationReason = WaitTerminationReason.Unknown;
                commsError = this.PerformWait();

                this.AfterWait();
            }

            return commsError;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual ActualCommsError CheckRequireWait(out bool doWait)
        {
            doWait = true;
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// With ReplaceAtEnd set, the display becomes StatusDisplayAtEnd; otherwise it returns to
        /// the saved original. None leaves it as PerformWait left it.
        /// </summary>
        protected virtual void AfterWait()
        {
            if (this.StatusUpdateRequired != StatusDisplaySettingsUpdates.None)
            {
                if ((this.StatusUpdateRequired & StatusDisplaySettingsUpdates.ReplaceAtEnd) != 0)
                {
                    this.StatusDisplay = this.StatusDisplayAtEnd;
                }
                else
                {
                    this.StatusDisplay = this.OriginalStatusDisplay;
                }
            }
        }

        /// <summary>
        /// Holds nothing to release here; derived handlers override this to release their own
        /// resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
