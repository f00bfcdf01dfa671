using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>Supports reading oscillation data points in fast mode.</summary>
    internal class ArFastOscillationPoint : ArOscillationPoint, IDisposable, IArBlockData
    {
        /// <summary>
        /// Upper bound on buffered points: the reader thread keeps requesting blocks only while the
        /// list holds fewer than this, so the consumer must remove points to let collection
        /// continue.
        /// </summary>
        private const int MaxDataPointCount = 300;

        #region fields

        /// <summary>The command to start fast oscillation data.</summary>
        private const string StartFastOscillationCommand = "FOSTART";

        /// <summary>The command to read a single normal force value.</summary>
        private const string ReadNormalForceCommand = "READ NF";

        /// <summary>The manager used to read the large data blocks requird for this class.</summary>
        private readonly FastOscillationComms _fastComms;

        /// <summary>Used to read smaller value requests.</summary>
        private readonly CommsValueRequest _valueComms;

        /// <summary>The thread used for managing the request and reading of data.</summary>
        private Thread _dataThread;

        /// <summary>Flag for reading alternate gap and normal force values.</summary>
        private bool _requestGapNext;

        /// <summary>Last value of the temperature read from the parent instrument.</summary>
        private double _temperature;

        /// <summary>Last value of the upper heat sink temperature read from the parent instrument.</summary>
        private double _uppHeatSinkTemperature;

        /// <summary>Last value of the lower heat sink temperature read from the parent instrument.</summary>
        private double _lppHeatSinkTemperature;

        /// <summary>Last value of the circulator set temperature read from the parent instrument.</summary>
        private double _circulatorSetTemperature;

        /// <summary>Last value of the circulator temperature read from the parent instrument.</summary>
        private double _circulatorTemperature;

        /// <summary>Last value of the normal force read from the parent instrument.</summary>
        private double _normalForce;

        /// <summary>Last value of the gap read from the parent instrument.</summary>
        private GapValue _gap;

        /// <summary>The frequency value to return from the expected command reply.</summary>
        private double _frequency;

        /// <summary>The phase correction value to return from the expected command reply.</summary>
        private double _phaseCorrection;

        /// <summary>Indicates if the Dispose(bool) proc was already called previously.</summary>
        private bool _alreadyDisposed;

        /// <summary>Used to request, read and returned accessory data on an independent thread from standard data reads.</summary>
        private AccessoryDataPoint _accessoryDataPoint;

        /// <summary>Used to indicate that the thread should be triggered to perform another request.</summary>
        private readonly AutoResetEvent _requestEvent = new AutoResetEvent(false);

        /// <summary>Used to indicate that new data has been added to the _dataPoints list.</summary>
        private readonly AutoResetEvent _dataAvailableEvent = new AutoResetEvent(false);

        /// <summary>Used to indicate that the data reading thread should be closed.</summary>
        private readonly ManualResetEvent _closeThreadEvent = new ManualResetEvent(false);

        /// <summary>Used to indicate that data reading thread has terminated.</summary>
        private readonly ManualResetEvent _threadHasClosedEvent = new ManualResetEvent(false);

        /// <summary>Key for thread locking list variable access.</summary>
        private readonly object _keyDataPoints = new object();

        /// <summary>The locked list of data points read in.</summary>
        private readonly List<FastOscillationComms.FastDataPoint> _dataPoints = new List<FastOscillationComms.FastDataPoint>();

        /// <summary>The error reason for a failed communications event.</summary>
        private ActualCommsError _lastFailReason = ActualCommsError.NoError;

        #endregion fields

        #region constructors

        /// <summary>Initialize a new version of this object.</summary>
        /// <param name="step">The oscillation step associated with this object.</param>
        /// <param name="instrument">The current AR instrument to use for dialog display.</param>
        public ArFastOscillationPoint(OscillationStep step, ArInstrument instrument) : base(step, instrument)
        {
            // Setup the object used for fast oscillation data requests
            _fastComms = new FastOscillationComms(Instrument);
            // Made on the channel the reader thread has claimed (RequestData), which releases it.
            _fastComms.Flags |= CommsRequestFlags.AlreadyHaveComms;

            // Setup the object to read value requests
            _valueComms = new CommsValueRequest(Instrument);
            // Shared by the normal force, temperature and diagnostic reads, so these reads must
            // stay sequential on the reader thread.
            _valueComms.Flags |= CommsRequestFlags.AlreadyHaveComms;
        }

        /// <summary>Protected constructor used for indirect release testing.</summary>
        protected ArFastOscillationPoint()
        {
        }

        #endregion constructors

        #region properties

        /// <summary>Returns the event signalled when new data is available.</summary>
        public AutoResetEvent DataAvailableEvent
        {
            // Auto-reset, so each Set wakes one waiting consumer once; a consumer that misses a
            // signal waits for the next block or termination.
            get { return _dataAvailableEvent; }
        }

        /// <summary>Gets the result count from the step.</summary>
        public override int Count
        {
            get
            {
                lock (_keyDataPoints)
                {
                    // Read under the same lock the reader thread uses when appending, so the count
                    // never reflects a half-applied AddRange.
                    return _dataPoints != null ? _dataPoints.Count : 0;
                }
            }
        }

        /// <summary>Returns the reason for a failed request, if the request failed, or empty if not failed.</summary>
        public ActualCommsError FailReason
        {
            // Written by the reader thread without a lock; callers see the latest failure, and any
            // failure stops further requests via RequestMoreData.
            get { return _lastFailReason; }
        }

        /// <summary>Returns the status of the close thread event.</summary>
        public bool ThreadCloseRequested
        {
            // Zero timeout turns the manual-reset event into a non-blocking flag that stays true
            // once Close has set it.
            get { return _closeThreadEvent.WaitOne(0, false); }
        }

        /// <summary>Returns true if a complete data termination reply was received.</summary>
        public bool DataTerminationReceived
        {
            get { return _fastComms.DataTerminationReceived; }
        }

        /// <summary>Returns a count of the number of values actually returned as part of a fast data request, which might be different than the standard count.</summary>
        public int StandardValuesCount
        {
            get { return _accessoryDataPoint != null ? _accessoryDataPoint.StandardValuesCount : 0; }
        }

        /// <summary>Returns a count of the number of values actually returned as part of a fast data request, which might be different than the standard count.</summary>
        public int TotalValuesCount
        {
            get { return _accessoryDataPoint != null ? _accessoryDataPoint.Count : 0; }
        }

        #endregion properties

        #region methods

        /// <summary>Returns the time (in seconds) when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The time in seconds, measured from the beginning of the step, when the result was measured.</returns>
        public override double GetTime(int index)
        {
            lock (_keyDataPoints)
            {
                // Find the real index of the oscillation data passed in
                FastOscillationComms.FastDataPoint data = _dataPoints[index];
                return data.Time;
            }
        }

        /// <summary>Reads the temperature (in degrees Celsius) of the Peltier temperature source at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The temperature in degrees Celsius.</returns>
        public override double GetTemperature(int index)
        {
            // Temperatures, force, gap and frequency are single latest values shared by all
            // buffered points, so the index is ignored here.
            return _temperature;
        }

        /// <summary>Returns the upper heat sink temperature (in °C).</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The upper heat sink temperature in degrees Celsius.</returns>
        public override double GetUppHeatSinkTemperature(int index)
        {
            return _uppHeatSinkTemperature;
        }

        /// <summary>Returns the lower heat sink temperature (in °C).</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The lower heat sink temperature in degrees Celsius.</returns>
        public override double GetLppHeatSinkTemperature(int index)
        {
            return _lppHeatSinkTemperature;
        }

        /// <summary>Returns the circulator set point temperature (in °C).</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The circulator set point temperature in degrees Celsius.</returns>
        public override double GetCirculatorSetTemperature(int index)
        {
            return _circulatorSetTemperature;
        }

        /// <summary>Returns the circulator temperature (in °C).</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The circulator temperature in degrees Celsius.</returns>
        public override double GetCirculatorTemperature(int index)
        {
            return _circulatorTemperature;
        }

        /// <summary>Reads the most recently measured normal force (in Newtons) on the upper fixture at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The Normal Force in Newtons</returns>
        public override double GetNormalForce(int index)
        {
            return _normalForce;
        }

        /// <summary>Reads the most recently measured gap (gap and normal force or axial gap and axial force) at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The Gap in meters</returns>
        public override GapValue GetGap(int index)
        {
            return _gap;
        }

        /// <summary>Returns the most recently measured signal value (in appropriate units) from diagnostic channel 1 at the time when the specified index was measured.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The Flow Value in units specific to the accessory connected.</returns>
        public override double GetFlowValue1(int index)
        {
            return 0.0;
        }

        /// <summary>Returns the most recently measured signal value (in appropriate units) from diagnostic channel 2 at the time when the specified index was measured.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The Flow Value in units specific to the accessory connected.</returns>
        public override double GetFlowValue2(int index)
        {
            return 0.0;
        }

        /// <summary>Returns the most recently measured signal value (in appropriate units) from diagnostic channel 3 at the time when the specified index was measured.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The Flow Value in units specific to the accessory connected.</returns>
        public override double GetFlowValue3(int index)
        {
            return 0.0;
        }

        /// <summary>Returns the most recently measured signal value (in appropriate units) from diagnostic channel 4 at the time when the specified index was measured.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The Flow Value in units specific to the accessory connected.</returns>
        public override double GetFlowValue4(int index)
        {
            return 0.0;
        }

        /// <summary>Reads the most recently commanded oscillation angular frequency (in Hz) at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The oscillation angular velocity in rad/sec.</returns>
        public override double GetFrequency(int index)
        {
            // Set once from the FOSTART reply; every point in the run reports the same frequency.
            return _frequency;
        }

        /// <summary>Reads the magnitude of the most recently measured sinusoidal component of the torque (in N·m) at the real index specified.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The Oscillatory Torque in Nm</returns>
        public override double GetOscillatoryTorque(int index)
        {
            lock (_keyDataPoints)
            {
                // Find the real index of the oscillation data passed in
                FastOscillationComms.FastDataPoint data = _dataPoints[index];
                return data.Torque;
            }
        }

        /// <summary>Reads the magnitude of the most recently measured sinusoidal component of the angular displacement (in rad) at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The Oscillatory Displacement in radians</returns>
        public override double GetOscillatoryDisplacement(int index)
        {
            lock (_keyDataPoints)
            {
                // Find the real index of the oscillation data passed in
                FastOscillationComms.FastDataPoint data = _dataPoints[index];
                return data.Amplitude;
            }
        }

        /// <summary>Reads the most recently measured phase difference (in rad) between the sinusoidal components of the stress and the strain at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The phase in radians.</returns>
        public override double GetPhase(int index)
        {
            lock (_keyDataPoints)
            {
                // Find the real index of the oscillation data passed in
                FastOscillationComms.FastDataPoint data = _dataPoints[index];
                return data.Phase;
            }
        }

        /// <summary>Reads the angle between the torque/normal force and the magnitude component.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The angle.</returns>
        public override double GetRawPhaseTorque(int index)
        {
            lock (_keyDataPoints)
            {
                // Find the real index of the oscillation data passed in
                FastOscillationComms.FastDataPoint data = _dataPoints[index];
                return data.RawPhaseTorque;
            }
        }

        /// <summary>Reads the angle between the angular displacement/gap and the magnitude component.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The angle.</returns>
        public override double GetRawPhaseDisplacement(int index)
        {
            lock (_keyDataPoints)
            {
                // Find the real index of the oscillation data passed in
                FastOscillationComms.FastDataPoint data = _dataPoints[index];
                return data.RawPhaseDisplacement;
            }
        }

        /// <summary>Start the fast oscillation data collection.</summary>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        public ActualCommsError StartOscillation()
        {
            return StartOscillation(StartFastOscillationCommand);
        }

        /// <summary>Start the fast oscillation data collection.</summary>
        /// <param name="command">The command to be sent.</param>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        public ActualCommsError StartOscillation(string command)
        {
            // Throws when the block reader was never created, as with the parameterless test
            // constructor.
            CheckParameter.ForNull(_fastComms, null);

            CommsRequest tempRequest = new CommsRequest(command, CommsRequestFlags.Valid, Instrument);
            _lastFailReason = tempRequest.Request();
            if (_lastFailReason.IsNoError)
            {
                bool isValidReply = false;
                string[] values = tempRequest.SplitReply(0);
                // The start reply must hold exactly two fields, frequency then phase correction;
                // any other shape is reported as an invalid reply and no thread is started.
                if (values.Length == 2)
                {
                    if (CommsRequest.TryParse(values[0], out _frequency))
                    {
                        if (CommsRequest.TryParse(values[1], out _phaseCorrection))
                        {
                            // The thread starts only after both values parse, because the block
                            // reads use _phaseCorrection.
                            StartDataThread();
                            isValidReply = true;
                        }
                    }
                }

                if (!isValidReply)
                {
                    // Overrides a comms success so callers see a failure when the reply could not
                    // be parsed.
                    _lastFailReason = new ActualCommsError(ArCommsErrorCode.InvalidReply, string.Format(CultureInfo.CurrentCulture, Resources.InvalidCommsReply, tempRequest.Command, tempRequest.GetReply(0)), tempRequest.Command);
                }
            }

            return _lastFailReason;
        }

        /// <summary>Starts the separate thread requesting fast data only.</summary>
        public void StartDataThread()
        {
            CheckParameter.ForNull(_fastComms, null);

            _dataThread = new Thread(DataReader)
            {
                Name = "AR Fast Oscillation"
            };
            // The thread must be running before the first request is signalled; the auto-reset
            // event would otherwise still hold the signal, so order is not critical, but the
            // request must follow the start.
            _dataThread.Start();

            // Request the first set of data
            RequestMoreData();
        }

        /// <summary>Perform a single operation point.</summary>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        public override ActualCommsError DoPoint()
        {
            // Nothing to do here
            return ActualCommsError.NoError;
        }

        /// <summary>Trigger the thread to request more data if the instrument has not told us we have completed all data collection.</summary>
        public void RequestMoreData()
        {
            // No new request is signalled after an abort, a comms failure or a close request,
            // which lets the reader loop sit idle until Close.
            if (!Step.RequireAbortStep && _lastFailReason.IsNoError && !ThreadCloseRequested)
            {
                // Auto-reset: several calls before the thread wakes collapse into one request.
                _requestEvent.Set();
            }
        }

        /// <summary>Closes the reading thread when we are done with this object.</summary>
        public void Close()
        {
            if (_dataThread != null)
            {
                // Trigger the thread close and wait for it to complete.
                _closeThreadEvent.Set();
                // Cleared before waiting so a second Close does nothing; the thread reference is
                // not needed to stop it because the close event ends the loop.
                _dataThread = null;

                // Don't wait forever
                _threadHasClosedEvent.WaitOne(5000);
            }
        }

        /// <summary>Removes all points from the check point list used to access the results ensuring locking occurs before the removal.</summary>
        /// <param name="count">The count of data points to remove.</param>
        public void RemoveDataPoints(int count)
        {
            lock (_keyDataPoints)
            {
                // Throws if count exceeds the buffered points; callers must pass at most Count.
                _dataPoints.RemoveRange(0, count);

                // Trigger the thread to read more data, as necessary.
                if (_dataPoints.Count < MaxDataPointCount)
                {
                    // Leaving the buffer below the cap re-arms reading, since the reader stops
                    // requesting once the buffer reached MaxDataPointCount.
                    RequestMoreData();
                }
            }
        }

        /// <summary>Called so that an operation point can initialize itself before being run.</summary>
        public override void InitializeForRun()
        {
            // Accessory values are only collected when a magneto-rheology accessory is active;
            // otherwise GetValue and the value counts return zero.
            if (Step != null && Step.RunTrail.IsAccessoryActive(ArAccessoryType.MagnetoRheology, false))
            {
                _accessoryDataPoint = new AccessoryDataPoint(Step, Instrument);
            }
        }

        /// <summary>Any initial values that must be sent to an attached accessory if not part of setup.</summary>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        public override ActualCommsError SendInitialValues()
        {
            return _accessoryDataPoint != null ? _accessoryDataPoint.SendInitialValues() : ActualCommsError.NoError;
        }

        /// <summary>Release all resources used by this object.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Implements the standard dispose pattern to release managed and native resources.</summary>
        /// <param name="isDisposing">True if this method is called directly or indirectly by a user's code.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // If the derived class has already disposed this object, then just return because there is nothing to do.
            if (_alreadyDisposed)
            {
                // Makes repeated Dispose calls harmless.
                return;
            }

            // Release the publicly accessible resources
            if (isDisposing)
            {
                // Free other managed objects that implement IDisposable only
                if (_requestEvent != null)
                {
                    // The reader thread waits on these events, so Close should have stopped it
                    // first or WaitAny may fail on a closed handle.
                    _requestEvent.Close();
                }

                if (_dataAvailableEvent != null)
                {
                    _dataAvailableEvent.Close();
                }

                if (_closeThreadEvent != null)
                {
                    _closeThreadEvent.Close();
                }

                if (_threadHasClosedEvent != null)
                {
                    _threadHasClosedEvent.Close();
                }
            }

            // Indicate that the Dispose(bool isDisposing) proc was already called.
            _alreadyDisposed = true;
        }

        /// <summary>Internal method used to perform the request.</summary>
        private void RequestData()
        {
            // Tracks whether this call owns the comms channel so the finally block only releases a
            // channel it actually claimed.
            bool iClaimed = false;

            try
            {
                CheckParameter.ForNull(Instrument, null);
                CheckParameter.ForNull(Instrument.Comms, null);

                // Now wait for the communications channel to be available for this particular command
                ArCommsErrorCode waitError = Instrument.Comms.WaitCommsAvailable(true, true, Instrument.Comms.GetTimeoutDuration(-1));
                // A successful wait leaves the channel marked in use by this thread until the
                // finally block clears CommsInUse.
                if (waitError == ArCommsErrorCode.None)
                {
                    // Claim the channel to use
                    iClaimed = true;

                    _lastFailReason = _fastComms.Request();
                    if (_lastFailReason.IsNoError && !ThreadCloseRequested)
                    {
                        // Only read the gap or normal force when the reply says not ready or the data collection is completed, because these reads interfere with the fast response
                        if ((_fastComms.NotReadyReceived || _fastComms.DataTerminationReceived) && !ThreadCloseRequested)
                        {
                            // Read both the normal force and the gap but do so on alternate reads
                            if (_requestGapNext)
                            {
                                CommsReply<GapValue> gap = Step.ReadGap(CommsRequestFlags.Valid | CommsRequestFlags.AlreadyHaveComms);
                                _lastFailReason = gap.CommsError;
                                _gap = gap.Value;
                            }
                            else
                            {
                                _lastFailReason = _valueComms.Request(ReadNormalForceCommand);
                                if (_lastFailReason.IsNoError)
                                {
                                    _normalForce = _valueComms.DoubleValue;
                                }
                            }

                            // Alternating means each of gap and normal force is refreshed on every
                            // second eligible pass, so values can lag by one pass.
                            _requestGapNext = !_requestGapNext;
                        }

                        // Every later read is skipped after the first failure, and the failure
                        // stays in _lastFailReason so no further requests are issued.
                        if (_lastFailReason.IsNoError && !ThreadCloseRequested)
                        {
                            // Read the temperature
                            _lastFailReason = _valueComms.Request("READ TEMP");
                            if (_lastFailReason.IsNoError)
                            {
                                _temperature = _valueComms.DoubleValue;
                            }

                            // Read Diagnostic Data for upper heat sink temperature
                            if (_lastFailReason.IsNoError && (Step.DiagnosticSignals & DiagnosticSignals.UppHeatSinkTemperature) != DiagnosticSignals.None && !ThreadCloseRequested)
                            {
                                _lastFailReason = _valueComms.Request("UNIRD 262203");
                                if (_lastFailReason.IsNoError)
                                {
                                    _uppHeatSinkTemperature = _valueComms.DoubleValue;
                                }
                            }

                            // Read Diagnostic Data for lower heat sink temperature
                            if (_lastFailReason.IsNoError && (Step.DiagnosticSignals & DiagnosticSignals.LppHeatSinkTemperature) != DiagnosticSignals.None && !ThreadCloseRequested)
                            {
                                _lastFailReason = _valueComms.Request("UNIRD 262205");
                                if (_lastFailReason.IsNoError)
                                {
                                    _lppHeatSinkTemperature = _valueComms.DoubleValue;
                                }
                            }

                            // Read Diagnostic Data for circulator set point temperature
                            if (_lastFailReason.IsNoError && (Step.DiagnosticSignals & DiagnosticSignals.CirculatorSetTemperature) != DiagnosticSignals.None && !ThreadCloseRequested)
                            {
                                _lastFailReason = _valueComms.Request("UNIRD 262344");
                                if (_lastFailReason.IsNoError)
                                {
                                    _circulatorSetTemperature = _valueComms.DoubleValue;
                                }
                            }

                            // Read Diagnostic Data for circulator temperature
                            if (_lastFailReason.IsNoError && (Step.DiagnosticSignals & DiagnosticSignals.CirculatorTemperature) != DiagnosticSignals.None && !ThreadCloseRequested)
                            {
                                _lastFailReason = _valueComms.Request("UNIRD 262345");
                                if (_lastFailReason.IsNoError)
                                {
                                    _circulatorTemperature = _valueComms.DoubleValue;
                                }
                            }

                            // Make a request for accessory data on a separate thread
                            if (_accessoryDataPoint != null)
                            {
                                // Runs unsynchronised on its own thread each pass, outside the
                                // comms claim held here.
                                new Thread(delegate() { _accessoryDataPoint.Request(); }).Start();
                            }

                            // Now we are ready to read the data
                            if (_lastFailReason.IsNoError)
                            {
                                // Read the data from the instrument
                                List<FastOscillationComms.FastDataPoint> data = _fastComms.GetData(_phaseCorrection, out _lastFailReason);
                                if (_lastFailReason.IsNoError)
                                {
                                    // Data is being written and read on another thread so use a lock here to ensure nothing is changed out from under us
                                    lock (_keyDataPoints)
                                    {
                                        // Add the data to our list
                                        _dataPoints.AddRange(data);

                                        // See if we should request some additional data
                                        if (_dataPoints.Count < MaxDataPointCount && !ThreadCloseRequested)
                                        {
                                            // Requested from inside the lock so the buffer check
                                            // and re-arm happen against the same count that
                                            // consumers see.
                                            RequestMoreData();
                                        }

                                        // Let potential data consumers know there is new data by triggering our data available event
                                        if (_dataPoints.Count > 0)
                                        {
                                            _dataAvailableEvent.Set();
                                        }
                                    }
                                }
                            }
                        }

                        // Data termination events are the end of fast data collection, so set the reader so the data is read now
                        if (_fastComms.DataTerminationReceived)
                        {
                            // Signals even when no points were added, so a waiting consumer wakes
                            // to see termination.
                            _dataAvailableEvent.Set();
                        }
                    }
                }
                else
                {
                    _lastFailReason = new ActualCommsError(waitError, Resources.WaitTimeoutError, _fastComms.Command);
                }
            }
            catch (Exception ex)
            {
                _lastFailReason = new ActualCommsError(ArCommsErrorCode.InvalidReply, ex.Message, _fastComms.Command);
                _dataAvailableEvent.Set();
            }
            finally
            {
                if (iClaimed)
                {
                    // Always releases the claimed channel, even after an exception, so other
                    // requests are not blocked.
                    Instrument.Comms.CommsInUse = false;
                }
            }
        }

        /// <summary>Responsible for reading all the new data from the instrument.</summary>
        private void DataReader()
        {
            // Reset at thread start so a Close call waits for this run, not a signal left from an
            // earlier one.
            _threadHasClosedEvent.Reset();

            try
            {
                bool closeThread = false;
                do
                {
                    // Block the thread until there is some work for us to do
                    WaitHandle[] waitEvents = { _closeThreadEvent, _requestEvent };
                    // Close has index 0 and WaitAny returns the lowest signalled index, so a close
                    // request wins over a pending data request.
                    int eventSignaled = WaitHandle.WaitAny(waitEvents);
                    if (eventSignaled == 0)
                    {
                        closeThread = true;
                    }
                    else
                    {
                        // Request more data
                        RequestData();
                    }
                } while (!closeThread && !_fastComms.DataTerminationReceived);
            }
            catch (Exception ex)
            {
                // Only exceptions outside RequestData reach here, since RequestData swallows its
                // own.
                MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Errors, 35223, Resources.FastOscillationFailed, ex, false, false);
            }
            finally
            {
                // Indicate that the thread has closed.
                _threadHasClosedEvent.Set();
            }
        }

        /// <summary>Get a oscillation value.</summary>
        /// <param name="index">The 0 based index of the value to read.</param>
        /// <returns>The value based on the flags used.</returns>
        public double GetValue(int index)
        {
            return _accessoryDataPoint != null ? _accessoryDataPoint.GetValue(index) : 0.0;
        }

        #endregion methods
    }
}
