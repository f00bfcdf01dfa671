/*
 * Runs a dedicated worker thread that, while the instrument is running and oscillation is enabled,
 * takes one LCR meter measurement per pass and hands it to the bridge and its current oscillation
 * point. When the instrument is not running, the thread only reads capacitance into the real-time
 * scalars. Callers steer it through manual-reset events: NewSettingsRequired wakes it to
 * initialise an oscillation point or perform a calibration action, BackgroundEnabled gates
 * measurements, and the stop event ends the loop. The thread starts in the constructor, so the
 * object must be stopped or disposed to end it. A run-state change away from Recording clears both
 * flags and the bridge's oscillation points.
 */
#pragma warning disable 1591
using System;
using System.Threading;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric
{
    class DielectricBackground : IDisposable
    {
        /// <summary>
        /// Set to null once the thread has been joined, so a later EndBackgroundThread or Dispose
        /// does not join again.
        /// </summary>
        private Thread _backgroundThread;        
        /// <summary>
        /// Set by Dispose before it joins the thread; the worker then skips signalling
        /// _threadComplete as it exits.
        /// </summary>
        private bool _alreadyDisposed;

        /// <summary>
        /// Backs BackgroundEnabled; while it is set, the worker measures when the instrument is
        /// running, and every step of PerformOscillation checks it before going on.
        /// </summary>
        private readonly ManualResetEvent _startOscillation = new ManualResetEvent(false);
        /// <summary>
        /// Backs NewSettingsRequired; it is handle 1 in the worker's wait, and the worker resets it
        /// as soon as it wakes for it.
        /// </summary>
        private readonly ManualResetEvent _newSettings = new ManualResetEvent(false);
        /// <summary>
        /// Signalled by Stop, EndBackgroundThread and Dispose; it is handle 0 in both WaitAny
        /// arrays, so it ends the worker loop and also releases WaitForPerformComplete.
        /// </summary>
        private readonly ManualResetEvent _stopThread = new ManualResetEvent(false);
        /// <summary>
        /// Set by the worker when its loop ends normally, so Stop can wait briefly for it.
        /// </summary>
        private readonly ManualResetEvent _threadComplete = new ManualResetEvent(false);
        /// <summary>
        /// Reset at the start of each PerformOscillation and set in its finally block, so
        /// WaitForPerformComplete can wait for the measurement in progress.
        /// </summary>
        private readonly ManualResetEvent _performComplete = new ManualResetEvent(false);

        public DielectricBackground(ILcrMeter meter, IDielectricBridgeControl dielectricBridge, ArInstrument instrument)
        {
            CheckParameter.ForNull(meter, null);
            CheckParameter.ForNull(dielectricBridge, null);
            CheckParameter.ForNull(instrument, null);

            // The thread is only started at the end of the constructor, once Meter,
            // DielectricBridge, Instrument and the run-state handler are all in place for
            // BackgroundMethod.
            _backgroundThread = new Thread(BackgroundMethod) { Name = "Dielectric background" };
            Meter = meter;
            DielectricBridge = dielectricBridge;
            Instrument = instrument;
            Instrument.RunStateChanged += InstrumentRunStateChanged;

            _stopThread.Reset();
            _backgroundThread.Start();
        }

        public bool BackgroundEnabled
        {
            // A zero timeout reads the event state without blocking; NewSettingsRequired works the
            // same way.
            get { return _startOscillation.WaitOne(0, false); }
            set
            {
                if (value)
                { _startOscillation.Set(); }
                else
                { _startOscillation.Reset(); }
            }
        }

        /// <summary>
        /// True only while PerformOscillation runs on the worker thread; WaitForPerformComplete
        /// reads it from the calling thread.
        /// </summary>
        public bool IsPerforming
        {
            get;
            private set;
        }

        public bool NewSettingsRequired
        {
            get { return _newSettings.WaitOne(0, false); }
            set
            {
                if (value)
                { _newSettings.Set(); }
                else
                { _newSettings.Reset(); }
            }
        }

        /// <summary>
        /// Result of the last meter call or calibration action; BackgroundCheckContinue stops a
        /// measurement sequence once it holds an error.
        /// </summary>
        private ActualCommsError BackgroundFailReason
        {
            get;
            set;
        }

        private ILcrMeter Meter
        {
            get;
            set;
        }

        private IDielectricBridgeControl DielectricBridge
        {
            get;
            set;
        }

        private ArInstrument Instrument
        {
            get;
            set;
        }

        /// <summary>
        /// Set by Stop, EndBackgroundThread and Dispose; the loop condition and
        /// BackgroundCheckContinue test it together with the stop event.
        /// </summary>
        private bool ThreadStopped
        {
            get;
            set;
        }

        /// <summary>
        /// Requests a stop and waits at most 100 ms for the loop to report that it ended; unlike
        /// EndBackgroundThread, it returns after that time even if the thread is still running.
        /// </summary>
        public void Stop()
        {
            ThreadStopped = true;
            _stopThread.Set();
            _threadComplete.WaitOne(100);
        }

        /// <summary>
        /// Returns true at once when no measurement is in progress. Otherwise it waits up to
        /// timeout ms for completion or a stop request, and returns false only on timeout.
        /// resetBackgroundEnabled disables oscillation after that wait, whatever the outcome, and
        /// only on this path.
        /// </summary>
        public bool WaitForPerformComplete(int timeout = 200, bool resetBackgroundEnabled = false)
        {
            bool performOk;
            if (IsPerforming)
            {
                WaitHandle[] eventArray =
                        {
                            _stopThread,
                            _performComplete
                        };

                // Returns 0 for a stop, 1 for completion, or WaitTimeout.
                int eventFired = WaitHandle.WaitAny(eventArray, timeout);

                if (resetBackgroundEnabled)
                {
                    BackgroundEnabled = false;
                }

                performOk = eventFired != WaitHandle.WaitTimeout;
            }
            else
            {
                performOk = true;
            }
            return performOk;
        }

        /// <summary>
        /// Like Stop, but it waits for the thread to end and drops the thread reference, so later
        /// calls skip the wait.
        /// </summary>
        public void EndBackgroundThread()
        {
            ThreadStopped = true;
            if (_backgroundThread != null)
            {
                _stopThread.Set();
                // Blocks with no timeout until BackgroundMethod returns, which includes any
                // measurement or calibration action still running in the current pass.
                _backgroundThread.Join();
                _backgroundThread = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each pass waits for a stop, a new-settings request or the wait time, then handles new
        /// settings, then either measures or reads capacitance, and finally times the next pass to
        /// start 500 ms after this one began.
        /// </summary>
        private void BackgroundMethod()
        {
            try
            {
                WaitHandle[] eventArray =
                        {
                            _stopThread,
                            _newSettings
                        };

                // The first wait is 200 ms; after the first pass it becomes 500 ms, and later
                // passes subtract the time already spent.
                int waitTime = 200;
                bool firstTime = true;

                do
                {
                    // On WaitTimeout neither branch below runs, but the pass still does its
                    // measurement step.
                    int eventFired = WaitHandle.WaitAny(eventArray, waitTime);

                    // A stop request leaves the loop before any meter access.
                    if (eventFired == 0)
                    {
                        break;
                    }

                    // Taken before the settings work, so that time counts against the 500 ms
                    // period.
                    DateTime start = DateTime.UtcNow;

                    if (eventFired == 1)
                    {
                        // Reset straight away, so a request made during this pass wakes the next
                        // wait again.
                        NewSettingsRequired = false;
                        // While running, an oscillation point takes priority and its Initialize
                        // result decides whether oscillation is enabled. Without one, a pending
                        // calibration action enables oscillation and is performed here on the
                        // worker thread.
                        if (Instrument.IsRunning)
                        {
                            DielectricOscillationPoint oscillationPoint = DielectricBridge.OscillationPoint;

                            if (oscillationPoint != null)
                            {
                                ActualCommsError initializeFailReason = oscillationPoint.Initialize();
                                if (initializeFailReason.IsNoError)
                                {
                                    BackgroundEnabled = true;
                                }
                                else
                                {
                                    Instrument.NotifyCommsFailure(initializeFailReason);
                                }
                            }
                            else
                            {
                                DielectricCalibrationActionBase calibrationAction = DielectricBridge.CalibrationAction;
                                if (calibrationAction != null)
                                {
                                    BackgroundEnabled = true;
                                    BackgroundFailReason = calibrationAction.Perform();
                                }
                            }
                        }
                        else
                        {
                            // When the instrument is not running but is busy, a calibration action
                            // is performed without enabling oscillation.
                            if (Instrument.IsBusy)
                            {
                                DielectricCalibrationActionBase calibrationAction = DielectricBridge.CalibrationAction;
                                if (calibrationAction != null)
                                {
                                    BackgroundFailReason = calibrationAction.Perform();
                                }
                            }
                        }
                    }

                    // Running and enabled gives a full oscillation measurement; not running gives
                    // a plain capacitance read. Running with oscillation disabled gives no meter
                    // access in this pass.
                    if (Instrument.IsRunning)
                    {
                        if (BackgroundEnabled)
                        {
                            DielectricOscillationPoint oscillationPoint = DielectricBridge.OscillationPoint;
                            if (oscillationPoint != null)
                            {
                                PerformOscillation();
                            }
                        }
                    }
                    else
                    {
                        double capacitance, dissipationFactor;
                        ActualCommsError readFailReason = ReadData(out capacitance, out dissipationFactor);

                        if (readFailReason.IsNoError)
                        {
                            Instrument.RealTimeParameters.RealTimeScalars()[RheologyGeneral.RheologyScalarIds.Capacitance].SetValue(capacitance);
                        }
                        else
                        {
                            // A failed read is reported on every pass in which it fails.
                            Instrument.NotifyCommsFailure(readFailReason);
                        }
                    }

                    if (firstTime)
                    {
                        waitTime = 500;
                        firstTime = false;
                    }
                    else
                    {
                        // Calculate wait time
                        DateTime wakeUpTime = start + new TimeSpan(0, 0, 0, 0, 500);
                        // Example: a pass that started at t=0 and ends at t=120 ms gives a 380 ms
                        // wait. A pass that took 600 ms gives a negative span and a wait of 0, so
                        // the next pass starts at once.
                        TimeSpan adjWaitTime = wakeUpTime - DateTime.UtcNow;
                        waitTime = DoubleRange.ValueGreaterThan(adjWaitTime.TotalMilliseconds, 0) ? (int)adjWaitTime.TotalMilliseconds : 0;
                    }
                }
                while (!ThreadStopped && !_stopThread.WaitOne(0, false));

                // Not signalled during Dispose, which joins the thread instead.
                if (!_alreadyDisposed)
                {
                    _threadComplete.Set();
                }
            }
            catch (Exception e)
            {
                // An exception ends the thread after a notification; _threadComplete is then not
                // set, so Stop returns only after its 100 ms timeout.
                Utils.MainAppNotify.NotifyDialog(NotificationLevel.Error, 35027, Properties.Resources.DielectricBackgroundFailed, e);
            }
        }

        /// <summary>
        /// Runs one measurement: abort any pending meter command, initiate, trigger, fetch the
        /// impedance and read the frequency. Each step runs only while BackgroundCheckContinue
        /// passes, and the result is then recorded on the bridge, the oscillation point and the
        /// capacitance scalar.
        /// </summary>
        private void PerformOscillation()
        {
            try
            {
                // Reset before IsPerforming becomes true, so a waiter that sees IsPerforming does
                // not find the event still set from the previous measurement.
                _performComplete.Reset();
                IsPerforming = true;

                DielectricOscillationPoint oscillationPoint = DielectricBridge.OscillationPoint;
                CheckParameter.ForNull(oscillationPoint, null);

                if (oscillationPoint != null)
                {
                    // Overwriting BackgroundFailReason here starts the chain afresh; the first
                    // error, user abort, disable or stop request skips every later step.
                    BackgroundFailReason = Meter.AbortCommand();

                    if (BackgroundCheckContinue())
                    {
                         BackgroundFailReason = Meter.InitiateImmediate();
                    }

                    if (BackgroundCheckContinue())
                    {
                        BackgroundFailReason = Meter.TriggerImmediate();
                    }

                    if (BackgroundCheckContinue())
                    {
                        double capacitance, dissipationFactor, fetchedFrequency;
                        double frequency = 0;
                        BackgroundFailReason = Meter.FetchImpedance(out capacitance, out dissipationFactor, out fetchedFrequency);

                        if (BackgroundCheckContinue())
                        {
                            // The frequency from GetFrequency, not the one from FetchImpedance, is
                            // the value recorded.
                            BackgroundFailReason = Meter.GetFrequency(out frequency);
                        }

                        if (BackgroundCheckContinue())
                        {   
                            DielectricBridge.AddOscillationPoint(capacitance, dissipationFactor, frequency);
                            oscillationPoint.AddOscillationPoint(capacitance, dissipationFactor, frequency);
                            CheckParameter.ForNull(Instrument.RealTimeParameters, null);
                            Instrument.RealTimeParameters.RealTimeScalars()[RheologyGeneral.RheologyScalarIds.Capacitance].SetValue(capacitance);
                        }
                    }
                }
            }
            finally
            {
                // Runs even when a step throws, so waiters are released and IsPerforming is
                // cleared.
                _performComplete.Set();
                IsPerforming = false;
            }
        }

        /// <summary>
        /// True only while the last meter result has no error, the user has not aborted,
        /// oscillation is still enabled and no stop has been requested.
        /// </summary>
        private bool BackgroundCheckContinue()
        {
            return BackgroundFailReason.IsNoError && !Instrument.UserAborted && BackgroundEnabled
                && !ThreadStopped && !_stopThread.WaitOne(0, false);
        }

        /// <summary>
        /// Stops and joins the worker before closing the events it waits on, and detaches the
        /// run-state handler so the instrument no longer calls into this object.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                ThreadStopped = true;
                _alreadyDisposed = true;

                if (_backgroundThread != null)
                {
                    _stopThread.Set();
                    _backgroundThread.Join();
                    _backgroundThread = null;
                }

                if (Instrument != null)
                {
                    Instrument.RunStateChanged -= InstrumentRunStateChanged;
                }

                if (_startOscillation != null)
                {
                    _startOscillation.Close();
                }

                if (_newSettings != null)
                {
                    _newSettings.Close();
                }

                if (_stopThread != null)
                {
                    _stopThread.Close();
                }

                if (_threadComplete != null)
                {
                    _threadComplete.Close();
                }

                if (_performComplete != null)
                {
                    _performComplete.Close();
                }
            }
        }

        /// <summary>
        /// Restores the meter's default impedance setup if it changed, then fetches capacitance and
        /// dissipation factor. If the setup step fails, both outputs are 0 and that error is
        /// returned.
        /// </summary>
        private ActualCommsError ReadData(out double capacitance, out double dissipationFactor)
        {
            ActualCommsError failReason = Meter.SetImpedanceDefaultIfChanged();
            double frequency;

            if (failReason.IsNoError)
            {
                failReason = Meter.FetchImpedance(out capacitance, out dissipationFactor, out frequency);
            }
            else
            {
                capacitance = 0;
                dissipationFactor = 0;
            }

            return failReason;
        }

        /// <summary>
        /// Any run state other than Recording turns oscillation off, drops pending new settings and
        /// clears the bridge's oscillation points.
        /// </summary>
        private void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
        {
            if (e.NewRunState != RunState.Recording)
            {
                _startOscillation.Reset();
                _newSettings.Reset();
                DielectricBridge.ClearOscillationPoints(true);
            }
        }
    }
}
