using System;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>Supports reading oscillation data points using a standard step.</summary>
    internal class ArStandardOscillationPoint : ArOscillationPoint, IArBlockData
    {
        #region fields

        /// <summary>The oscillation check command.</summary>
        private const string OscillationCheckCommand = "OSCCHK";

        /// <summary>The oscillation check reply when data is ready.  Available in the first reply value.</summary>
        private const string OscillationReadyText = "READY";

        /// <summary>The request object for this oscillation set of values.</summary>
        private readonly OscillationReadComms _request;

        /// <summary>Local storage for the temperature result.</summary>
        private double _temperature;

        /// <summary>Local storage for the time result.</summary>
        private double _time;

        /// <summary>Local storage for the normal force result.</summary>
        private double _normalForce;

        /// <summary>Local storage for the gap result.</summary>
        private GapValue _gap;

        /// <summary>Used to store the steady shear velocity if the step has a stdy shear values.</summary>
        private double _stdyShearVelocity;

        /// <summary>Used to store the steady shear torque if the step has a stdy shear values.</summary>
        private double _stdyShearTorque;

        /// <summary>Set to indicate if stdy shear data needs to be logged.</summary>
        private bool _recordStdyShearData;

        /// <summary>Used to request, read and returned diagnostic data on an independent thread from standard data reads.</summary>
        private DiagnosticDataRequest _diagnosticDataRequest;

        #endregion fields

        #region constructors

        /// <summary>Constructor for this class.</summary>
        /// <param name="step">The step associated with this operation.</param>
        /// <param name="instrument">The instrument associated with this step.</param>
        /// <param name="recordStdyShearData">True to save the steady shear velocity and torque.  Saves performance when not needed.</param>
        public ArStandardOscillationPoint(OscillationStep step, ArInstrument instrument, bool recordStdyShearData = false) : base(step, instrument)
        {
            // The axial flag is fixed at construction from the step, so changing the step's strain
            // mode afterwards has no effect.
            _request = new OscillationReadComms(Instrument)
            {
                IsAxial = step.ControllingAxialStrain
            };

            // Only the diagnostic signals the temperature control reports as available are
            // requested.
            _diagnosticDataRequest = new DiagnosticDataRequest(CommsRequestFlags.Valid, Instrument, instrument.TemperatureControlInternal.AvailableDiagnosticSignals);
            _recordStdyShearData = recordStdyShearData;
        }

        /// <summary>Parameter constructor for test and release methods.</summary>
        /// <param name="instrument">The instrument associated with this step.</param>
        public ArStandardOscillationPoint(ArInstrument instrument) : base(instrument)
        {
            _request = new OscillationReadComms(Instrument);
            _diagnosticDataRequest = new DiagnosticDataRequest(CommsRequestFlags.Valid, Instrument, instrument.TemperatureControlInternal.AvailableDiagnosticSignals);
        }

        /// <summary>Protected constructor used for indirect release testing.</summary>
        protected ArStandardOscillationPoint()
        {
        }

        #endregion constructors

        #region properties

        /// <summary>Gets the step which was run to get this result set.</summary>
        public override int Count
        {
            // Standard mode always holds exactly one point, so every getter ignores its index.
            get { return 1; }
        }

        /// <summary>Returns a count of the number of values actually returned as part of a fast data request, which might be different than the standard count.</summary>
        public int StandardValuesCount
        {
            get { return AccessoryDataPoint != null ? AccessoryDataPoint.StandardValuesCount : 0; }
        }

        /// <summary>Returns a count of the number of values actually returned as part of a fast data request, which might be different than the standard count.</summary>
        public int TotalValuesCount
        {
            get { return AccessoryDataPoint != null ? AccessoryDataPoint.Count : 0; }
        }

        /// <summary>Returns flags.</summary>
        public DataConfigureSettings DataFlags
        {
            get { return AccessoryDataPoint != null ? AccessoryDataPoint.DataFlags : DataConfigureSettings.None; }
        }

        /// <summary>Returns the time in seconds from the start of the step.</summary>
        protected virtual double PointTime
        {
            get
            {
                // Calculate the time from the beginning of the operation
                return Step != null ? (DateTime.UtcNow - Step.StepStartTime).TotalSeconds : 0;
            }
        }

        /// <summary>Used to request, read and returned accessory data on an independent thread from standard data reads.</summary>
        private AccessoryDataPoint AccessoryDataPoint { get; set; }

        #endregion properties

        #region methods

        /// <summary>Check for the availability of oscillation data.</summary>
        /// <param name="instrument">The AR instrument object to use for the check.</param>
        /// <param name="dataReady">Returns true if the corresponding is complete.</param>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        public static ActualCommsError IsOscillationDataReady(ArInstrument instrument, out bool dataReady)
        {
            CommsRequest request = new CommsRequest(OscillationCheckCommand, CommsRequestFlags.Valid, instrument);
            dataReady = false;

            ActualCommsError commsError = request.Request();
            if (commsError.IsNoError)
            {
                string answer = request.GetReply(0);
                // Ordinal and case-sensitive: only the exact reply READY counts as ready.
                if (string.Compare(answer, OscillationReadyText, StringComparison.Ordinal) == 0)
                {
                    dataReady = true;
                }
            }

            if (commsError.IsNoError && !dataReady)
            {
                // Sleep at least one window cycle to guarantee another time quantum to this thread.
                Thread.Sleep(0);
            }

            return commsError;
        }

        /// <summary>Returns the time (in seconds) when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The time in seconds, measured from the beginning of the step, when the result was measured.</returns>
        public override double GetTime(int index)
        {
            return _time;
        }

        /// <summary>Reads the temperature (in degrees Celsius) of the Peltier temperature source at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The temperature in degrees Celsius.</returns>
        public override double GetTemperature(int index)
        {
            return _temperature;
        }

        /// <summary>Returns the upper heat sink temperature (in °C).</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The upper heat sink temperature in degrees Celsius.</returns>
        public override double GetUppHeatSinkTemperature(int index)
        {
            return _diagnosticDataRequest.UppHeatSinkTemperature;
        }

        /// <summary>Returns the lower heat sink temperature (in °C).</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The lower heat sink temperature in degrees Celsius.</returns>
        public override double GetLppHeatSinkTemperature(int index)
        {
            return _diagnosticDataRequest.LppHeatSinkTemperature;
        }

        /// <summary>Returns the circulator set point temperature (in °C).</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The circulator set point temperature in degrees Celsius.</returns>
        public override double GetCirculatorSetTemperature(int index)
        {
            return _diagnosticDataRequest.CirculatorSetTemperature;
        }

        /// <summary>Returns the circulator temperature (in °C).</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The circulator temperature in degrees Celsius.</returns>
        public override double GetCirculatorTemperature(int index)
        {
            return _diagnosticDataRequest.CirculatorTemperature;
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

        /// <summary>Returns the real result data obtained for steady shear velocity.</summary>
        /// <param name="index">Invalid parameter but must be passed to this method.</param>
        /// <returns>The steady velocity result.</returns>
        public override double GetStdyShearVelocity(int index)
        {
            return _stdyShearVelocity;
        }

        /// <summary>Returns the real result data obtained for steady shear torque.</summary>
        /// <param name="index">Invalid parameter but must be passed to this method.</param>
        /// <returns>The steady torque result.</returns>
        public override double GetStdyShearTorque(int index)
        {
            return _stdyShearTorque;
        }

        /// <summary>Returns the most recently measured signal value (in appropriate units) from diagnostic channel 1 at the time when the specified index was measured.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The Flow Value in units specific to the accessory connected.</returns>
        public override double GetFlowValue1(int index)
        {
            return _request.FlowValue1;
        }

        /// <summary>Returns the most recently measured signal value (in appropriate units) from diagnostic channel 2 at the time when the specified index was measured.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The Flow Value in units specific to the accessory connected.</returns>
        public override double GetFlowValue2(int index)
        {
            return _request.FlowValue2;
        }

        /// <summary>Returns the most recently measured signal value (in appropriate units) from diagnostic channel 3 at the time when the specified index was measured.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The Flow Value in units specific to the accessory connected.</returns>
        public override double GetFlowValue3(int index)
        {
            return _request.FlowValue3;
        }

        /// <summary>Returns the most recently measured signal value (in appropriate units) from diagnostic channel 4 at the time when the specified index was measured.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The Flow Value in units specific to the accessory connected.</returns>
        public override double GetFlowValue4(int index)
        {
            return _request.FlowValue4;
        }

        /// <summary>Reads the most recently commanded oscillation angular frequency (in Hz) at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The oscillation angular velocity in rad/sec.</returns>
        public override double GetFrequency(int index)
        {
            return _request.GetFrequency(index);
        }

        /// <summary>Reads the magnitude of the most recently measured sinusoidal component of the torque (in N·m) at the real index specified.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The Oscillatory Torque in Nm</returns>
        public override double GetOscillatoryTorque(int index)
        {
            return _request.GetOscillatoryTorque(index);
        }

        /// <summary>Reads the magnitude of the most recently measured sinusoidal component of the angular displacement (in rad) at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The Oscillatory Displacement in radians</returns>
        public override double GetOscillatoryDisplacement(int index)
        {
            return _request.GetOscillatoryDisplacement(index);
        }

        /// <summary>Reads the angle between the torque/normal force and the magnitude component.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The angle.</returns>
        public override double GetRawPhaseTorque(int index)
        {
            return _request.GetRawPhaseTorque(index);
        }

        /// <summary>Reads the angle between the angular displacement/gap and the magnitude component.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The angle.</returns>
        public override double GetRawPhaseDisplacement(int index)
        {
            return _request.GetRawPhaseDisplacement(index);
        }

        /// <summary>Reads the most recently measured phase difference (in rad) between the sinusoidal components of the stress and the strain at the time when the specified index was measured.</summary>
        /// <param name="index">The index. The index is the result of the last completed step run on the instrument and ranges from zero to Count-1.</param>
        /// <returns>The phase in radians.</returns>
        public override double GetPhase(int index)
        {
            return _request.GetPhase(index);
        }

        /// <summary>Reads the axial displacement (or gap) value used for OSP based oscillation.</summary>
        /// <param name="index">The index where the requested result is placed.</param>
        /// <returns>The value.</returns>
        public override double GetOspAxialDisplacement(int index)
        {
            return _request.GetOspAxialDisplacement(index);
        }

        /// <summary>Reads the axial force value used for OSP based oscillation.</summary>
        /// <param name="index">The index where the requested result is placed.</param>
        /// <returns>The value.</returns>
        public override double GetOspAxialForce(int index)
        {
            return _request.GetOspAxialForce(index);
        }

        /// <summary>Gets the raw axial phase force data.  This method is only valid for OSP type testing.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The raw phase force.</returns>
        public override double GetRawPhaseOspAxialForce(int index)
        {
            return _request.GetRawOspPhaseAxialForce(index);
        }

        /// <summary>Gets the raw axial phase displacement data.  This method is only valid for OSP type testing.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The raw phase displacement.</returns>
        public override double GetRawPhaseOspAxialDisplacement(int index)
        {
            return _request.GetRawPhaseOspAxialDisplacement(index);
        }

        /// <summary>Gets the axial phase result between OSP Axial Force and Displacement data.  This method is only valid for OSP type testing.</summary>
        /// <param name="index">The index.</param>
        /// <returns>The axial phase.</returns>
        public override double GetPhaseOspAxial(int index)
        {
            return _request.GetOspAxialPhase(index);
        }

        /// <summary>Called so that an operation point can initialize itself before being run.</summary>
        public override void InitializeForRun()
        {
            if (Step != null)
            {
                // Always created when a step exists, unlike fast mode, which creates it only for
                // an active magneto-rheology accessory.
                AccessoryDataPoint = new AccessoryDataPoint(Step, Instrument);
            }
        }

        /// <summary>Called to actually run one operation point.</summary>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        public override ActualCommsError DoPoint()
        {
            // Setup the operation status text
            if (Step != null)
            {
                Step.StatusText1 = Resources.OscillatingStatus;
            }

            // Start the oscillation.  Only some instruments have a trigger prompt, but all perform the trigger regardless
            ActualCommsError commsError = TriggerOscillation();
            if (commsError.IsNoError)
            {
                commsError = WaitOscillationDataReady();
                if (commsError.IsNoError)
                {
                    // Read all data
                    commsError = Request();
                }
            }
            return commsError;
        }

        /// <summary>Trigger the oscillation (or send command to)</summary>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        public ActualCommsError TriggerOscillation()
        {
            // Indicate a fresh logging session for a rate
            if (Step != null)
            {
                Step.OnTriggerOscillation();
            }

            // Valid flag is used here while abort uses None, so the trigger reply is checked and
            // the abort reply is not.
            return Instrument.SendCommsRequest("OSCTRIG", CommsRequestFlags.Valid);
        }

        /// <summary>Aborts the currently active oscillation.</summary>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        public ActualCommsError AbortOscillation()
        {
            return Instrument.SendCommsRequest("OSCABORT", CommsRequestFlags.None);
        }

        /// <summary>Requests the point information from the instrument.</summary>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        public ActualCommsError Request()
        {
            // Captured before the reads so the time reflects the start of this point's reads.
            _time = PointTime;

            // Read the temperature
            CommsReply<double> temp = Instrument.ReadTemperature();
            ActualCommsError commsError = temp.CommsError;
            if (commsError.IsNoError)
            {
                _temperature = temp.Value;

                double normalForce;
                // Temperature, normal force and gap are read in order, each only if the previous
                // succeeded.
                commsError = Instrument.ReadNormalForce(out normalForce);
                if (commsError.IsNoError)
                {
                    _normalForce = normalForce;

                    // Read the gap
                    CommsReply<GapValue> gap = ReadGap();
                    commsError = gap.CommsError;
                    if (commsError.IsNoError)
                    {
                        _gap = gap.Value;

                        // There are several result values which can be returned from this function depending on the Geometry, Configuration, and Diagnostic Mode
                        // To make this simpler, and for performance reasons, we prefer to do a string reply with identified fields - not variable fields
                        commsError = _request.Request();
                    }

                    // Runs even if the gap read failed only in the sense that the error check
                    // blocks it; with a failed gap no further reads occur.
                    if (commsError.IsNoError && AccessoryDataPoint != null)
                    {
                        commsError = AccessoryDataPoint.Request();
                    }

                    // Read Diagnostic Data
                    if (commsError.IsNoError)
                    {
                        commsError = _diagnosticDataRequest.Request();
                    }

                    // Read the steady shear data
                    if (_recordStdyShearData && commsError.IsNoError)
                    {
                        // Read the Torque
                        if (commsError.IsNoError)
                        {
                            // The results of the torque and velocity reads are checked and
                            // returned as the error.
                            commsError = Instrument.MotorControlInternal.ReadTorque(out _stdyShearTorque);
                        }

                        // Read the Angular velocity
                        if (commsError.IsNoError)
                        {
                            commsError = Instrument.MotorControlInternal.ReadVelocity(out _stdyShearVelocity);
                        }
                    }
                }
            }

            return commsError;
        }

        /// <summary>Get a oscillation value.</summary>
        /// <param name="index">The 0 based index of the value to read.</param>
        /// <returns>The value based on the flags used.</returns>
        public double GetValue(int index)
        {
            return AccessoryDataPoint != null ? AccessoryDataPoint.GetValue(index) : 0.0;
        }

        /// <summary>Any initial values that must be sent to an attached accessory if not part of setup.</summary>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        public override ActualCommsError SendInitialValues()
        {
            return AccessoryDataPoint != null ? AccessoryDataPoint.SendInitialValues() : ActualCommsError.NoError;
        }

        /// <summary>Default implementation to read the gap from the step information.</summary>
        /// <remarks>Derived classes can affect the gap value read here by read the gap on its own.</remarks>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        protected virtual CommsReply<GapValue> ReadGap()
        {
            CommsReply<GapValue> gap;
            if (Step != null)
            {
                gap = Step.ReadGap();
                // Stored here too, so derived overrides that skip this base version must set the
                // gap themselves if needed.
                _gap = gap.Value;
            }
            else
            {
                // Without a step the gap is marked invalid but reported as success so the
                // remaining reads continue.
                gap = new CommsReply<GapValue>(GapValue.InvalidGap, ActualCommsError.NoError);
            }

            return gap;
        }

        /// <summary>Wait until the instrument indicates that oscillation data is available.</summary>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        private ActualCommsError WaitOscillationDataReady()
        {
            bool dataReady = false;
            ActualCommsError commsError = ActualCommsError.NoError;

            bool firstTest = true;
            // The first check runs at once; later checks wait 100 ms, so polling continues until
            // ready, a comms error or a user abort.
            while (!dataReady && !Instrument.UserAborted && commsError.IsNoError)
            {
                if (!firstTest)
                {
                    Thread.Sleep(100);
                }
                else
                {
                    firstTest = false;
                }

                commsError = IsOscillationDataReady(Instrument, out dataReady);
            }

            if (Instrument.UserAborted)
            {
                // A user abort replaces any comms error seen in the same pass.
                commsError = ActualCommsError.UserAbort;
            }

            return commsError;
        }

        #endregion methods
    }
}
