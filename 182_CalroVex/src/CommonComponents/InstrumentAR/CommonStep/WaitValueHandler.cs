/*
 * Waits until a value read through a WaitValueRequesterBase passes its tolerance test, optionally
 * requiring it to stay in tolerance for TimeToWait seconds. CheckRequireWait reads the required
 * and current values and skips the wait when the value is already in tolerance, unless
 * WaitEvenIfInTolerance is set. PerformWait polls the value and restarts the hold timer each time
 * it leaves tolerance. It raises ToleranceStateChanged on each entry into and exit from tolerance.
 * It ends on completion, a comms error, user action, or the end of the instrument's current step.
 * The required value and countdown are shown through the status pool.
 */
using System;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;
using StatusControlDisplayItems = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.StatusControlDisplayItems;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    internal class WaitValueHandler : WaitHandlerBase
    {
        /// <summary>
        /// Outside limits only the text shows; inside limits the countdown is added.
        /// </summary>
        private const StatusControlDisplayItems WaitForValueOutsideLimits = StatusControlDisplayItems.Text1;
        private const StatusControlDisplayItems WaitForValueInsideLimits = StatusControlDisplayItems.Text1 | StatusControlDisplayItems.TimeToGo;

        public event EventHandler<ToleranceStateChangedEventArgs> ToleranceStateChanged;
        private readonly WaitValueRequesterBase _valueRequester;
        private DateTime _timeStarted;

        public WaitValueHandler(WaitValueRequesterBase valueRequester, string statusText, AllowUserOverride overrideAllowed, ArInstrument instrument) : base(statusText, overrideAllowed, instrument)
        {
            valueRequester.ForNull(null);
            _valueRequester = valueRequester;
        }

        public bool WaitEvenIfInTolerance { get; set; }
        public virtual double StatusRequiredValue
        {
            get { return Instrument.StatusScalarPool[ScalarIds.StatusRequiredValue].GetDouble(); }
            set { Instrument.StatusScalarPool[ScalarIds.StatusRequiredValue].SetValue(value); }
        }

        public virtual double StatusCurrentValue
        {
            get { return Instrument.StatusScalarPool[ScalarIds.StatusCurrentValue].GetDouble(); }
            set { Instrument.StatusScalarPool[ScalarIds.StatusCurrentValue].SetValue(value); }
        }

        /// <summary>
        /// With WaitValueRequiredVaries the setter has no effect, and the getter reads the last
        /// requested required value.
        /// </summary>
        protected double RequiredValue
        {
            get { return _valueRequester.RequiredValue; }
            set { _valueRequester.RequiredValue = value; }
        }

        protected override ActualCommsError CheckRequireWait(out bool doWait)
        {
            // Starts false, so any comms error means no wait. The required value is requested
            // first, so the tolerance test compares against a fresh target.
            doWait = false;
            ActualCommsError commsError = _valueRequester.RequestRequiredValue();
            if (commsError.IsNoError)
            {
                commsError = _valueRequester.RequestValue();
                if (commsError.IsNoError)
                {
                    doWait = !_valueRequester.IsInTolerance() || this.WaitEvenIfInTolerance;
                }
            }

            return commsError;
        }

        protected override void BeforeWait()
        {
            using (Transaction.On(this.Instrument.StatusScalarPool))
            {
                this.StatusText1 = this.StatusText;
                this.StatusDisplay = GetDisplaySettings(false);

                this.StatusRequiredValue = this.RequiredValue;
                this.StatusCurrentValue = double.NaN;
                if (this.ShowTimeToGo)
                {
                    this.StatusTotalTime = (int)this.TimeToWait;
                    this.StatusTimeTaken = 0;
                }
            }
        }

        /// <summary>
        /// With ShowTimeToGo the flags depend on inLimits; without it DefaultStatusDisplay is used
        /// either way. Override is added whenever user override is allowed.
        /// </summary>
        protected virtual StatusControlDisplayItems GetDisplaySettings(bool inLimits)
        {
            StatusControlDisplayItems display;
            if (this.ShowTimeToGo)
            {
                display = inLimits ? WaitForValueInsideLimits : WaitForValueOutsideLimits;
            }
            else
            {
                display = this.DefaultStatusDisplay;
            }

            if (this.OverrideAllowed == AllowUserOverride.Yes)
            {
                display |= StatusControlDisplayItems.Override;
            }
            return display;
        }

        protected override ActualCommsError PerformWait()
        {
            ActualCommsError commsError = ActualCommsError.NoError;
            bool finished = false;
            bool inToleranceNow = false;
            bool stepEnded = false;

            // Every pass makes one value request. The loop ends after a comms error because the
            // condition checks it. The step-ended flag is read after the request, so the rest of
            // that pass still runs.
            while ((!finished) && (commsError.IsNoError) && (!stepEnded))
            {
                commsError = _valueRequester.RequestValue();
                stepEnded = Instrument.CurrentStep != null ? Instrument.CurrentStep.HasStepEnded : false;

                if (commsError.IsNoError)
                {
                    bool isUserAbortWaitMode = this.Instrument.UserAborted || this.Instrument.UserOverridden;
                    if (!isUserAbortWaitMode)
                    {
                        if (_valueRequester.IsInTolerance())
                        {
                            if (this.TimeToWait > 0.0)
                            {
                                // Entering tolerance restarts the hold: the timer and time taken
                                // reset, the display switches to the in-limit flags, and the event
                                // fires once with true.
                                if (!inToleranceNow)
                                {
                                    this._timeStarted = DateTime.UtcNow;
                                    this.StatusTimeTaken = 0;
                                    this.StatusDisplay = this.GetDisplaySettings(true);

                                    inToleranceNow = true;
                                    OnInToleranceChanged(true);
                                }
                                else
                                {
                                    this.StatusTimeTaken = (int)(DateTime.UtcNow - this._timeStarted).TotalSeconds;
                                }

                                // StatusTimeLeft is read back from the pool, where the
                                // StatusTimeTaken setter wrote it. With TimeToWait 30, the wait
                                // finishes once 30 whole seconds pass without leaving tolerance.
                                finished = this.StatusTimeLeft <= 0;
                            }
                            else
                            {
                                // With no hold time, the first in-tolerance reading ends the wait.
                                finished = true;
                            }
                        }
                        else
                        {
                            // The false event fires only on an actual exit from tolerance, not on
                            // every out-of-tolerance reading.
                            if (inToleranceNow)
                            {
                                OnInToleranceChanged(false);
                            }

                            if (this.TimeToWait > 0.0)
                            {
                                this.StatusTimeTaken = 0;
                                this.StatusDisplay = this.GetDisplaySettings(false);
                            }

                            inToleranceNow = false;
                        }
                    }
                    else
                    {
                        // An override ends the wait with no comms error; an abort also returns
                        // UserAbort.
                        if (this.Instrument.UserOverridden)
                        {
                            this.TerminationReason = WaitTerminationReason.UserOverride;
                            Trace.WriteLine("WaitValueHandler override " + DateTime.Now.ToShortTimeString());
                        }
                        else
                        {
                            this.TerminationReason = WaitTerminationReason.UserAborted;
                            commsError = ActualCommsError.UserAbort;
                            Trace.WriteLine("WaitValueHandler user abort");
                        }
                        break;
                    }
                }
                else
                {
                    Trace.WriteLine("WaitValueHandler valu request faile " + commsError.ToString());
                    // A failed request ends the loop. Only a user-abort error sets a reason;
                    // otherwise it stays Unknown.
                    if (commsError.IsUserAborted)
                    {
                        this.TerminationReason = WaitTerminationReason.UserAborted;
                    }
                }
            }

            if (finished)
            {
                this.TerminationReason = WaitTerminationReason.Completed;
            }

            // Checked last, so an ended step reports UserAborted even if the same pass finished
            // the wait.
            if (stepEnded)
            {
                this.TerminationReason = WaitTerminationReason.UserAborted;
            }

            return commsError;
        }

        /// <summary>
        /// Copies the delegate before the null check, so a handler removed on another thread cannot
        /// cause a call through null.
        /// </summary>
        private void OnInToleranceChanged(bool inTolerance)
        {
            var handler = this.ToleranceStateChanged;
            if (handler != null)
            {
                handler(this, new ToleranceStateChangedEventArgs(inTolerance));
            }
        }
    }

    /// <summary>
    /// Carries the new tolerance state: true on entering tolerance, false on leaving it.
    /// </summary>
    public class ToleranceStateChangedEventArgs : EventArgs
    {
        public ToleranceStateChangedEventArgs(bool inTolerance)
        {
            this.InTolerance = inTolerance;
        }

        public bool InTolerance { get; private set; }
    }
}
