#region File Notes/ChangeList
//
// File description:
// Generated type class file for type WaitHumidityHandler
//
#endregion
using System;
using System.Diagnostics;
using System.Threading;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Humidity;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using ArVariables = CalroVex.CommonComponents.InstrumentAR.ARVariableConstants;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// Waits for the accessory's humidity to come within tolerance of the required value and stay
    /// there for TimeToWait seconds. It polls every 5 ms and raises ToleranceStateChanged when
    /// humidity enters or leaves tolerance.
    /// </summary>
    internal class WaitHumidityHandler : WaitHandlerBase
    {
        const StatusControlDisplayItems WaitForValueOutsideLimits = StatusControlDisplayItems.NotInLimits;
        const StatusControlDisplayItems WaitForValueInsideLimits = StatusControlDisplayItems.HumidityInLimits;

        readonly HumidityAccessory _humidityAccessory;
        /// <summary>
        /// Time humidity last entered tolerance. It is reset on every re-entry, so leaving
        /// tolerance restarts the hold.
        /// </summary>
        DateTime _timeStarted;

        /// <summary>
        /// The base receives an empty string and AllowUserOverride.No, and the accessory is checked
        /// with CheckParameter.ForNull before it is stored.
        /// </summary>
        public WaitHumidityHandler(double requiredValue, double tolerance, HumidityAccessory humidityAccessory, ArInstrument instrument)
            : base(string.Empty, AllowUserOverride.No, instrument)
        {
            CheckParameter.ForNull(humidityAccessory, null);
            _humidityAccessory = humidityAccessory;
            RequiredValue = requiredValue;
            Tolerance = tolerance;
        }

        public event EventHandler<ToleranceStateChangedEventArgs> ToleranceStateChanged;

        /// <summary>
        /// When true, a wait happens even if humidity is already within tolerance at the start.
        /// </summary>
        public bool WaitEvenIfInTolerance { get; set; }
        protected double RequiredValue { get; set; }
        public double Tolerance { get; set; }

        /// <summary>
        /// Decides from one humidity reading, and never reports a comms error itself.
        /// </summary>
        protected override ActualCommsError CheckRequireWait(out bool doWait)
        {
            doWait = !IsInTolerance(_humidityAccessory.Humidity) || WaitEvenIfInTolerance;
            return ActualCommsError.NoError;
        }
        protected override void BeforeWait()
        {
        }
        protected override void AfterWait()
        {
        }
        /// <summary>
        /// The base returns None whatever inLimits is.
        /// </summary>
        protected virtual StatusControlDisplayItems GetDisplaySettings(bool inLimits)
        {
            return StatusControlDisplayItems.None;
        }
        /// <summary>
        /// Each pass checks user abort first, then tolerance. The loop ends when the hold is
        /// complete, on abort, or if the error is ever set.
        /// </summary>
        protected override ActualCommsError PerformWait()
        {
            ActualCommsError error = ActualCommsError.NoError;
            bool done = false;
            bool wasInTolerance = false;

            while (!done && error.IsNoError)
            {
                double humidity = _humidityAccessory.Humidity;
                if (!Instrument.UserAborted)
                {
                    if (IsInTolerance(humidity))
                    {
                        if (TimeToWait > 0)
                        {
                            double timeToWait;
                            if (wasInTolerance)
                            {
                                // Elapsed time is truncated to whole seconds. For example,
                                // TimeToWait 30 with 12.7 s elapsed leaves 30 - 12 = 18.
                                timeToWait = TimeToWait - (int)(DateTime.UtcNow - _timeStarted).TotalSeconds;
                            }
                            else
                            {
                                _timeStarted = DateTime.UtcNow;
                                timeToWait = TimeToWait;
                                wasInTolerance = true;
                                OnInToleranceChanged(true);
                            }

                            // Done once the remaining time reaches zero or below.
                            done = timeToWait <= 0;
                        }
                        else
                        {
                            // With no hold time, the first in-tolerance reading ends the wait, and
                            // no tolerance event is raised.
                            done = true;
                        }
                    }
                    else
                    {
                        // The false event is raised only on a real transition from in to out of
                        // tolerance.
                        if (wasInTolerance)
                        {
                            OnInToleranceChanged(false);
                        }
                        wasInTolerance = false;
                    }
                }
                else
                {
                    // Abort takes priority over the tolerance state and ends the loop with
                    // UserAbort.
                    TerminationReason = WaitTerminationReason.UserAborted;
                    error = ActualCommsError.UserAbort;
                    Trace.WriteLine("WaitHumidityHandler user abort");
                    break;
                }

                // Short pause so the loop does not spin between humidity reads.
                Thread.Sleep(5);
            }
            // TerminationReason is set to SatisfiedCriteria only when the criterion ended the
            // loop, leaving the abort reason intact.
            if (done) { TerminationReason = WaitTerminationReason.SatisfiedCriteria; }
            return error;
        }

        private void OnInToleranceChanged(bool inTolerance)
        {
            // Copying the delegate to a local first means an unsubscribe on another thread cannot
            // null it between the check and the call.
            var toleranceStateChanged = ToleranceStateChanged;
            if (toleranceStateChanged != null)
            {
                toleranceStateChanged(this, new ToleranceStateChangedEventArgs(inTolerance));
            }
        }
        private bool IsInTolerance(double value)
        {
            // Strict comparison, so a value exactly at the tolerance edge counts as outside. With
            // required 50 and tolerance 2, a reading of 48 is not in tolerance.
            return Math.Abs(value - RequiredValue) < Tolerance;
        }
    }
}
