/*
 * Base for a calibration step against the LCR meter. Perform runs the subclass's
 * PerformCalibration and sets a completion event even if it throws. WaitForCalibrationComplete
 * waits on that event through the instrument comms and handles a timeout or user abort. Subclasses
 * use CheckContinue between meter calls and MakeFullFailReason to turn a clean result into a
 * timeout or abort error when the wait recorded one. Instrument and Meter must be assigned before
 * either method runs.
 */
#pragma warning disable 1591
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric
{
    abstract class DielectricCalibrationActionBase : IDisposable
    {
        /// <summary>
        /// Set while no calibration is running; Perform resets it on entry and sets it in finally.
        /// </summary>
        private readonly ManualResetEvent _calibrationComplete = new ManualResetEvent(false);

        public bool MeasurementOk
        {
            get;
            protected set;
        }

        public ArInstrument Instrument
        {
            get;
            set;
        }

        public ActualCommsError FailReason
        {
            get;
            private set;
        }

        public ILcrMeter Meter
        {
            get;
            set;
        }

        public bool IsCalibrationComplete
        {
            get { return _calibrationComplete.WaitOne(0, false); }
            set
            {
                if (value)
                { _calibrationComplete.Set(); }
                else
                { _calibrationComplete.Reset(); }
            }
        }

        [Localizable(false)]
        protected string CommandSentWhenWaiting
        {
            get;
            set;
        }

        /// <summary>
        /// Recorded by WaitForCalibrationComplete and read by MakeFullFailReason.
        /// </summary>
        private bool WaitTimedOut
        {
            get;
            set;
        }
        public ActualCommsError Perform()
        {
            try
            {
                IsCalibrationComplete = false;
                FailReason = PerformCalibration(Meter);
                return FailReason;
            }
            finally
            {
                IsCalibrationComplete = true;
            }
        }

        /// <summary>
        /// Waits for the action to complete and aborts the action if the user requests an abort.
        /// </summary>
        public void WaitForCalibrationComplete(int timeout = 140000)
        {
            // Despite its name, this holds the deadline, start plus timeout, so a wait after an
            // abort uses only the rest of the original time.
            DateTime startTime = DateTime.UtcNow.AddMilliseconds(timeout);
            WaitTimedOut = false;

            WaitTerminationReason waitReason = Instrument.Comms.WaitForEvent(_calibrationComplete, null, true, timeout);

            if (waitReason == WaitTerminationReason.StopWaiting)
            {
                // All good
            }
            else if (waitReason == WaitTerminationReason.TimeExpired)
            {
                WaitTimedOut = true;
            }
            else if (waitReason == WaitTerminationReason.UserAborted)
            {
                // Abort the Meter command, AbortCommand works for abort the single-shot triggering.
                ActualCommsError errorResponse = AbortCalibration();

                //Send NoOp command to flush the existing command buffer on the Meter
                //because Abort command will always response with timeout error.
                errorResponse = Meter.SendBatchedCommands();

                Trace.WriteLine("Abort fail reason " + errorResponse);
                
                // Example: with the default 140000 ms and an abort after 40000 ms, the second wait
                // gets about 100000 ms. If the deadline has passed, no second wait is made and
                // WaitTimedOut stays false.
                double calibrationTimeRemaining = (startTime - DateTime.UtcNow).TotalMilliseconds;

                if (calibrationTimeRemaining > 0)
                {
                    waitReason = Instrument.Comms.WaitForEvent(_calibrationComplete, null, true, (int)calibrationTimeRemaining);
                    if (waitReason == WaitTerminationReason.TimeExpired)
                    {
                        WaitTimedOut = true;
                    }
                }
            }
        }

        public void Dispose()
        {
            if (_calibrationComplete != null)
            {
                _calibrationComplete.Close();
            }
        }

        public abstract ActualCommsError PerformCalibration(ILcrMeter meter);

        /// <summary>
        /// False after a meter error or a user abort, so a subclass stops sending further commands.
        /// </summary>
        protected bool CheckContinue(ActualCommsError failReason)
        {
            return failReason.IsNoError && !Instrument.UserAborted;
        }

        /// <summary>
        /// A meter error is returned as it is. A clean result becomes a wait-timeout error naming
        /// CommandSentWhenWaiting if the wait timed out, else a user abort if one was requested,
        /// else no error.
        /// </summary>
        protected ActualCommsError MakeFullFailReason(ActualCommsError failReason)
        {
            if (failReason.IsNoError)
            {
                if (WaitTimedOut)
                {
                    return ArComms.MakeWaitTimeoutCommsError(CommandSentWhenWaiting);
                }
                else if (Instrument.UserAborted)
                {
                    return CalroVex.InstrumentARComms.ActualCommsError.UserAbort;
                }
                return CalroVex.InstrumentARComms.ActualCommsError.NoError;
            }
            return failReason;
        }

        /// <summary>
        /// Abort calibration
        /// </summary>
        protected virtual ActualCommsError AbortCalibration()
        {
            return Meter.AbortCommand();
        }
    }
}
