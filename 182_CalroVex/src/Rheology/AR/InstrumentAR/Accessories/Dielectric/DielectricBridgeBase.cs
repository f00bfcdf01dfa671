using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric
{
    /// <summary>
    /// Summary description for DielectricBridge.
    /// </summary>
    internal abstract class DielectricBridgeBase : IDielectricBridgeControl
    {
        #region Construction
        /// <summary>
        /// Protected default constructor to prevent user code from creating this object.
        /// Only for deriving classes.
        /// </summary>
        protected DielectricBridgeBase()
        {
        }

        /// <summary>
        /// Single lock shared by the oscillation-point list and by the start/stop of oscillation
        /// and calibration, so those sequences cannot interleave with one another.
        /// </summary>
        private readonly object _key = new object();

        /// <summary>
        /// Indicates if the object has been disposed.
        /// </summary>
        private bool _alreadyDisposed = false;
        #endregion

        #region Public Properties
        /// <summary>
        /// Order sets the order of the variable checks when storing results; each id is handled on
        /// its own, so the order has no other effect.
        /// </summary>
        private static readonly Guid[] LocalAdditionalDielectricVariables = new Guid[] 
                                                { 
                                                    VariableConstants.DEFrequency,
                                                    VariableConstants.DEVoltage,
                                                    VariableConstants.Capacitance,
                                                    VariableConstants.DELossTangent,
                                                    RheologyVariableConstants.DetaSetupBits
                                                };

        /// <summary>
        /// Get the dielectric variables that this accessory can provide
        /// </summary>
        public static Guid[] AdditionalDielectricVariables
        {
            get
            {
                // Returns the shared static array itself, so a caller that writes into it changes
                // the list for every bridge.
                return LocalAdditionalDielectricVariables;
            }
        }

        /// <summary>
        /// Gets a read-only collection of the limit ids that this accessory supports.
        /// </summary>
        public static ReadOnlyCollection<Guid> AccessoryLimitsIds
        {
            get
            {
                // A read-only wrapper over the shared array, so callers cannot change the limit
                // ids through it.
                return new ReadOnlyCollection<Guid>(DielectricLimitsIds);
            }
        }

        /// <summary>
        /// Raised when the Accessory's status changes.
        /// </summary>
        public event EventHandler StatusChanged;

        /// <summary>
        /// Fire the StatusChanged event.
        /// </summary>
        protected void OnStatusChanged()
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Both ids here report High and Low limit flags in GetAccessoryLimitType; an id added here
        /// also needs a branch there, or it reports None.
        /// </summary>
        protected static readonly Guid[] DielectricLimitsIds = new Guid[]
                                                { 
                                                    RheologyLimitID.DetaVoltRange,
                                                    RheologyLimitID.DetaFreqRange
                                                };

        /// <summary>
        /// Gets a read-only collection of the limit ids that this accessory supports.
        /// </summary>
        public ReadOnlyCollection<Guid> LimitsIds
        {
            get
            {
                return new ReadOnlyCollection<Guid>(DielectricLimitsIds);
            }
        }

        /// <summary>
        /// Indicate if the background thread should query the dielectric bridge
        /// </summary>
        public bool BackgroundEnabled
        {
            get
            {
                if (_backgroundHandler != null)
                {
                    return _backgroundHandler.BackgroundEnabled;
                }
                return false;
            }
            set
            {
                if (_backgroundHandler != null)
                {
                    // Turning the background on creates an empty list to collect points; turning
                    // it off drops the list, so AddOscillationPoint ignores points until it is on
                    // again.
                    ClearOscillationPoints(!value);
                    // The list is reset before the handler flag changes, so the handler never runs
                    // against the old list once enabled.
                    _backgroundHandler.BackgroundEnabled = value;
                }
            }
        }

        /// <summary>
        /// Indicate the the background settings are stale, and should be updated.
        /// </summary>
        public bool NewSettingsRequired
        {
            get
            {
                if (_backgroundHandler != null)
                {
                    return _backgroundHandler.NewSettingsRequired;
                }
                return false;
            }
            set
            {
                if (_backgroundHandler != null)
                {
                    // Asking for new settings starts a fresh empty list; clearing the flag drops
                    // the list, the same as BackgroundEnabled does.
                    ClearOscillationPoints(!value);
                    _backgroundHandler.NewSettingsRequired = value;
                }
            }
        }

        /// <summary>
        /// Gets the most recent oscillation point from the meter.
        /// </summary>
        public DielectricOscillationPoint OscillationPoint { get; private set; }

        /// <summary>
        /// Gets the most recent calibration action used with the meter.
        /// </summary>
        public DielectricCalibrationActionBase CalibrationAction { get; private set; }

        /// <summary>
        /// Gets or sets the last set voltage of the meter.
        /// </summary>
        private double Voltage { get; set; }

        /// <summary>
        /// 1 for the parallel circuit, 0 for series; stored with each point as the DetaSetupBits
        /// variable.
        /// </summary>
        private uint DetaSetupBits { get; set; }
        #endregion

        #region IDielectricBridgeControl Members
        /// <summary>
        /// Gets a value indicating if the dielectric bridge device is available.
        /// </summary>
        public abstract bool DeviceAvailable { get; }



        /// <summary>
        /// Get the requested limit.
        /// </summary>
        /// <param name="id">The variable id to identify the limit.</param>
        /// <param name="type">The limit type.</param>
        /// <returns>The limit.</returns>
        public abstract double GetLimit(Guid id, LimitCheck type);

        /// <summary>
        /// Get a notification string if the device has disconnected.
        /// </summary>
        /// <param name="notificationCode">The code associated with the notification</param>
        /// <returns>The notification, or empty string if one does not exist.</returns>
        public abstract string GetDeviceDisconnectedNotification(out ushort notificationCode);

        #endregion

        #region IAccessory Members
        /// <summary>
        /// Get a notification string if the device has connected.
        /// </summary>
        /// <param name="notificationCode">The notification code associated with the message</param>
        /// <returns>The notification or empty string if one does not exist.</returns>
        public string GetDeviceConnectedNotification(out ushort notificationCode)
        {
            // Fixed notification code for a connected dielectric bridge; the disconnected code
            // comes from the derived class.
            notificationCode = 35000;
            return string.Format(CultureInfo.CurrentCulture, Resources.DielectricBridgeConnected, DeviceNameForNotification);
        }

        /// <summary>
        /// Store the type and serial number of the dielectric device in the scalar bucket.
        /// </summary>
        /// <param name="scalarBucket">The bucket that receives the values.</param>
        public void StoreOptions(ScalarBucket scalarBucket)
        {
            // Stores nothing when no device is available, so the bucket has no device type or
            // serial number entries.
            if (DeviceAvailable)
            {
                scalarBucket.Add(ARVariableConstants.ARDielectricDeviceType);
                ((SuperValue)scalarBucket[ARVariableConstants.ARDielectricDeviceType]).SetValue(TypeName);
                scalarBucket.Add(ARVariableConstants.ARDielectricDeviceSerialNumber);
                ((SuperValue)scalarBucket[ARVariableConstants.ARDielectricDeviceSerialNumber]).SetValue(SerialNumber);
            }
        }

        /// <summary>
        /// A string representing the name of the Dielectric Bridge in the format "TypeName(SerialNumber)"
        /// </summary>
        private string DeviceNameForNotification
        {
            get
            {
                return TypeName + "(" + SerialNumber + ")";
            }
        }

        /// <summary>
        /// Get the Accessory type.
        /// </summary>
        public ArAccessoryType AccessoryType
        {
            get { return ArAccessoryType.Dielectric; }
        }

        /// <summary>
        /// Get the accessory serial number.
        /// </summary>
        public abstract string SerialNumber { get; }



        /// <summary>
        /// Gets the meter.
        /// </summary>
        public abstract ILcrMeter Meter { get; }


        /// <summary>
        /// Gets the name of the DielectricBridge.
        /// </summary>
        public string Name
        {
            get { return Resources.DielectricBridgeName; }
        }

        /// <summary>
        /// Get the status of the accessory.
        /// </summary>
        public abstract ArAccessoryState Status { get; }

        /// <summary>
        /// Get the status of the accessory as a string.
        /// </summary>
        public string StatusText
        {
            get { return ArAccessories.FormatValue(ARVariableConstants.AccessoryState, (int)Status); }
        }

        /// <summary>
        /// Indicates if the DielectricBridge is configured to be used.
        /// Always true.  Un-cabled accessories are in a bad state and must be removed by the user.
        /// </summary>
        public bool Enabled
        {
            get { return true; }
        }

        /// <summary>
        /// Indicate if the two accessories should be considered the same device.
        /// </summary>
        public abstract bool Matches(IArAccessory accessoryToMatch);

        /// <summary>
        /// Get the type of the dielectric device as a string
        /// </summary>
        public abstract string TypeName { get; }

        /// <summary>
        /// Get the device provider.
        /// </summary>
        public abstract DeviceProvider DeviceProvider { get; }
        #endregion

        #region Accessory Limits
        /// <summary>
        /// Get the type of the accessory limit, if not the same as the one in the instrument.
        /// For example, the current instrument does not support all the dielectric limit types.
        /// </summary>
        /// <param name="id">The id of the limit.</param>
        public static LimitsRecord.LimitsFlags GetAccessoryLimitType(Guid id)
        {
            if (id == RheologyLimitID.DetaVoltRange)
                return LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr;
            else if (id == RheologyLimitID.DetaFreqRange)
                return LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr;
            return LimitsRecord.LimitsFlags.None;
        }

        /// <summary>
        /// Get the type of the accessory limit, if not the same as the one in the instrument.
        /// For example, the current instrument does not support all the dielectric limit types.
        /// </summary>
        /// <param name="id">The id of the limit.</param>
        public LimitsRecord.LimitsFlags GetLimitType(Guid id)
        {
            // With no device, every limit reports None, even the ids in DielectricLimitsIds.
            if (DeviceAvailable)
            {
                return GetAccessoryLimitType(id);
            }
            else
            {
                return LimitsRecord.LimitsFlags.None;
            }
        }
        #endregion

        #region online communication helpers (without background thread)

        /// <summary>
        /// Get the frequency from the hardware
        /// </summary>
        public ActualCommsError GetFrequency(out double frequency)
        {
            return Meter.GetFrequency(out frequency);
        }

        /// <summary>
        /// Does the current step need a dielectric accessory
        /// </summary>
        /// <param name="procedureType">The procedure type of the step</param>
        /// <param name="rampType">The ramp type of the step</param>
        /// <returns>true if a dielectric accessory is needed</returns>
        public bool StepNeedsAccessory(ProcedureType procedureType, int rampType)
        {
            // Only these step kinds need the bridge: frequency or dielectric oscillation ramps,
            // dielectric conditioning, and any transient oscillation.
            return (
                (procedureType == ProcedureType.Oscillation && rampType == (int)OscillationRampType.Frequency) ||  // ProcedureType.Oscillation + OscillationRampType.Frequency
                (procedureType == ProcedureType.Oscillation && rampType == (int)OscillationRampType.Dielectric) ||  // ProcedureType.Oscillation + OscillationRampType.Dielectric
                (procedureType == ProcedureType.ConditioningStep && rampType == (int)ControlRampType.Dielectric) || // ConditioningStep + ControlRampType.Dielectric
                procedureType == ProcedureType.TransientOscillation
                );
        }

        /// <summary>
        /// Can this step be run by multiple instruments
        /// </summary>
        /// <param name="procedureType">The procedure type of the step</param>
        /// <param name="rampType">The ramp type of the step</param>
        /// <param name="message">A message indicating why the run can not be allowed</param>
        /// <returns>true if multiple instruments are allowed</returns>
        public bool AllowMultipleSteps(ProcedureType procedureType, int rampType, out string message, out ushort notificationCode)
        {
            message = string.Empty;
            notificationCode = 0;

            // Never blocks a step, whatever the procedure or ramp type.
            return true;
        }

        /// <summary>
        /// Can the step be run at all?
        /// </summary>
        /// <param name="instrument">the instrument to use (could be, but not necessarly, the current ActiveInstrument)</param>
        public bool CanPerformStep(IProcedure step, ArInstrument instrument, out string message, out ushort notificationCode)
        {
            bool performStep = true;

            message = string.Empty;
            notificationCode = 0;
            ProcedureType procedureType = step.ProcedureType;
            int rampType = step.RampType;

            // Disabled steps and steps that don't need the bridge always pass with an empty
            // message and code 0.
            if ((StepNeedsAccessory(procedureType, rampType)) && (!step.Disabled))
            {
                // if the Meter Control flag is false, this means the LCR meter is not attached to the instrumnet:
                bool LcrMeterControl = (Meter != null);

                // In this case, we need to check conditioning so I case the condition type is dielectric:
                if (procedureType == ProcedureType.ConditioningStep && rampType == (int)ControlRampType.Dielectric)
                {
                    ConditioningDielectricStep dielectricStep = new ConditioningDielectricStep(step);
                    // A dielectric conditioning step with the dielectric part switched off runs
                    // without a meter; with it on, a meter is required.
                    performStep = dielectricStep.IsDielectricActive == false || (dielectricStep.IsDielectricActive && LcrMeterControl);
                }
                else
                {
                    // this is the default case if MeterControl == false, but its necessary for all other MeterControl==true cases
                    performStep = LcrMeterControl;
                }

                if (!performStep)
                {
                    message = string.Format(CultureInfo.CurrentCulture, Resources.CannotRunStepMissingDielectricBridge, step.Name);
                    // Code 33012 goes with the missing-bridge message; it is only set when the
                    // step is refused.
                    notificationCode = 33012;
                }
            }

            return performStep;
        }

        #endregion

        #region online communication helpers (with background thread)
        /// <summary>
        /// Turn on control of the dielectric bridge.
        /// </summary>
        public ActualCommsError OnStartControlMeter()
        {
            if (Meter != null)
            {
                return Meter.StartControl();
            }
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Turn off control of the dielectric bridge.
        /// </summary>
        public ActualCommsError OnEndControlMeter()
        {
            if (Meter != null)
            {
                if (_backgroundHandler != null)
                {
                    // The background is stopped before control ends, so no query reaches the meter
                    // while EndControl runs.
                    _backgroundHandler.BackgroundEnabled = false;
                    // Waits at most 200 ms; EndControl is called whether or not the background
                    // finished in that time.
                    _backgroundHandler.WaitForPerformComplete(200, false);   // Wait for background operations to finish.
                }
                OscillationPoint = null;
                return Meter.EndControl();
            }
            return ActualCommsError.NoError;
        }


        /// <summary>
        /// Set the freqeuncy
        /// </summary>
        public ActualCommsError SetFrequency(double frequency)
        {
            return Meter.SetFrequency(frequency);
        }

        /// <summary>
        /// Set the voltage of the meter.
        /// </summary>
        /// <param name="voltage">The voltage in VRMS.</param>
        /// <returns>An error status.</returns>
        public ActualCommsError SetVoltage(double voltage)
        {
            ActualCommsError err = Meter.SetVoltage(voltage);
            if (err.IsNoError)
            {
                // Voltage is kept only after the meter accepts it; on failure the last good value
                // is still stored with points.
                Voltage = voltage;
            }
            return err;
        }

        /// <summary>
        /// Set the equivalent circuit mode of the meter.
        /// </summary>
        /// <param name="isParallel">true to use Parallel mode, false for Series</param>
        /// <returns>An error status</returns>
        public ActualCommsError SetEquivalentCircuit(bool isParallel)
        {
            ActualCommsError err = Meter.SetEquivalentCircuit(isParallel);
            if (err.IsNoError)
            {
                // Updated only after the meter accepts the mode, so stored setup bits match the
                // last mode the meter accepted.
                DetaSetupBits = isParallel ? (uint)1 : (uint)0;
            }
            return err;
        }

        /// <summary>
        /// Abort any command in progress.
        /// </summary>
        public ActualCommsError AbortCommand()
        {
            if (Meter != null)
            {
                return Meter.AbortCommand();
            }
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Set the trigger source to internal
        /// </summary>
        public ActualCommsError TriggerSourceInternal()
        {
            return Meter.TriggerSourceInternal();
        }

        /// <summary>
        /// Set the trigger source to bus
        /// </summary>
        public ActualCommsError TriggerSourceBus()
        {
            return Meter.TriggerSourceBus();
        }

        /// <summary>
        /// Send all cached commands.
        /// </summary>
        public ActualCommsError SendBatchedCommands()
        {
            return Meter.SendBatchedCommands();
        }

        /// <summary>
        /// Fetch the impedance of the device.
        /// </summary>
        /// <param name="capacitance">this parameter is set to the last capacitance measured</param>
        /// <param name="dissipationFactor">this parameter is set to the last dissipationFactor measured</param>
        /// <param name="state">this parameter is set to the instrument state (was FetchSystemStatus)</param>
        public ActualCommsError FetchImpedance(out double capacitance, out double dissipationFactor, out double state)
        {
            return Meter.FetchImpedance(out capacitance, out dissipationFactor, out state);
        }

        /// <summary>
        /// Set the aperature mode.
        /// </summary>
        /// <param name="averageMode">the required average mode, from fastest to slowest</param>
        public ActualCommsError SetAperture(DielectricAverageMode averageMode)
        {
            return Meter.SetAperture(averageMode);
        }

        /// <summary>
        /// Clear the stored oscillations that have been measured.
        /// </summary>
        /// <param name="discardCollection">true to release the collection, false to reuse the existing collection.</param>
        public void ClearOscillationPoints(bool discardCollection)
        {
            lock (_key)
            {
                // Capacity 128 is only a starting size; the list holds at most one point, as
                // AddOscillationPoint shows.
                _oscillationPoints = discardCollection ? null : new List<DielectricOscillationPointStore>(128);
            }
        }

        /// <summary>
        /// Add an oscillation point to the collection of measured points.
        /// </summary>
        /// <param name="capacitance">The capacitance to store.</param>
        /// <param name="dissipationFactor">The dissipation factor to store.</param>
        /// <param name="frequency">The frequency where the values were measured.</param>
        public void AddOscillationPoint(double capacitance, double dissipationFactor, double frequency)
        {
            lock (_key)
            {
                if (_oscillationPoints != null)
                {
                    var storePoint = new DielectricOscillationPointStore(capacitance, dissipationFactor, frequency);
                    // Keeps only the newest point: the first is added, later ones overwrite index
                    // 0, so the list never holds more than one.
                    if (_oscillationPoints.Count == 0)
                    {
                        _oscillationPoints.Add(storePoint);
                    }
                    else
                    {
                        _oscillationPoints[0] = storePoint;
                    }
                }
            }
        }

        /// <summary>
        /// Start a new oscillation with the accesssory.
        /// </summary>
        /// <param name="oscillationPoint">The object that manages when to turn the power on or off.</param>
        /// <returns>A status code indicating success or failure.</returns>
        public ActualCommsError StartNewOscillation(DielectricOscillationPoint oscillationPoint)
        {
            // Throws before taking the lock if oscillationPoint is null, so the later null check
            // never fails.
            CheckParameter.ForNull(oscillationPoint, "oscillationPoint");
            ActualCommsError error = ActualCommsError.NoError;
            lock (_key)
            {
                try
                {
                    // Stop background processing while this is occurring.
                    BackgroundEnabled = false;

                    // Wait for background CMD_OSCRESPONSE to complete (or time out) before stopping and starting new CMD_CHANGEPOINT.
                    if (_backgroundHandler != null)
                    {
                        // Waits up to 3000 ms for the background query to finish; on timeout the
                        // new point is not set and error 35026 is returned.
                        if (!_backgroundHandler.WaitForPerformComplete(3000, true))
                        {
                            error = new ActualCommsError(35026, Resources.DielectricTimeoutWaitingForOscillation, string.Empty);
                        }
                        else
                        {
                            OscillationPoint = oscillationPoint;
                            if (OscillationPoint != null)
                            {
                                OscillationPoint.OnStartNewOscillation();
                            }

                            // Setting this also replaces the point list with a new empty one,
                            // dropping any unread point from the previous oscillation.
                            NewSettingsRequired = true;
                        }
                    }
                }
                finally
                {
                    // Runs even on timeout or exception, so the background always ends up enabled;
                    // on timeout it keeps the old oscillation point.
                    BackgroundEnabled = true;
                }
            }
            return error;
        }

        /// <summary>
        /// Stop the oscillation in the accessory.
        /// </summary>
        public void StopOscillation()
        {
            lock (_key)
            {
                BackgroundEnabled = false;
                OscillationPoint = null;
            }
        }

        /// <summary>
        /// Start a new calibration with the accessory.
        /// </summary>
        /// <param name="action">The class instance that describes the type of calibration.</param>
        public void StartNewCalibration(DielectricCalibrationActionBase action)
        {
            lock (_key)
            {
                // Disabling first drops the point list; NewSettingsRequired then starts an empty
                // list before the background resumes with the new action.
                BackgroundEnabled = false;
                CalibrationAction = action;
                NewSettingsRequired = true;
                BackgroundEnabled = true;
            }
        }

        /// <summary>
        /// Stop the calibration with the accessory.
        /// </summary>
        public void StopCalibration()
        {
            lock (_key)
            {
                BackgroundEnabled = false;
                CalibrationAction = null;
            }
        }

        /// <summary>
        /// Get the next available (and remove it from the collection).
        /// </summary>
        /// <returns>The oscillation at the head of the collection.</returns>
        public DielectricOscillationPointStore GetOscillationPoint()
        {
            DielectricOscillationPointStore ret = null;
            lock (_key)
            {
                if ((_oscillationPoints != null) && (_oscillationPoints.Count > 0))
                {
                    ret = _oscillationPoints[0];
                    // Removes the point on read, so each point is stored in the results once; a
                    // second call before a new point returns null.
                    _oscillationPoints.RemoveAt(0);
                }
            }
            return ret;
        }

        /// <summary>
        /// Get the stored collection of oscillation points.
        /// </summary>
        /// <returns>The collection of oscillation points.</returns>
        public ReadOnlyCollection<DielectricOscillationPointStore> GetOscillationPoints()
        {
            lock (_key)
            {
                if ((_oscillationPoints != null) && (_oscillationPoints.Count > 0))
                {
                    // Copies then clears under the lock, so the caller gets a snapshot; returns
                    // null, not an empty collection, when nothing is stored.
                    var tmp = new List<DielectricOscillationPointStore>(_oscillationPoints);
                    _oscillationPoints.Clear();
                    return new ReadOnlyCollection<DielectricOscillationPointStore>(tmp);
                }
            }
            return null;
        }
        #endregion

        #region result handling helpers

        /// <summary>
        /// Store a value in the results file, if the accessory is active.
        /// If the accessory is not active, the value will be stored as NaN.
        /// If no accessory is present (and there is not other instrument governing
        /// the accessory) no values are stored.
        /// </summary>
        /// <param name="pointIndex">The point being stored.</param>
        /// <param name="runTrail">Which instrument is active, to determine if the accessory is counted as an active accessory.</param>
        /// <param name="dataRecord">The current data record for this instrument</param>
        public void StoreValuesIfRequired(ResultsMatrix results, int pointIndex, double elapsedTime, DateTime stepStartTime, 
            ArInstrumentRunTrail runTrail, IArBlockData dataRecord, bool doConvertInstrumentValues = true)
        {
            // Returns early with no device, as documented, and for steps that do not need the
            // accessory, so values are only written here for steps that measure with the bridge.
            if (!DeviceAvailable || (results.Zone != null && !StepNeedsAccessory(results.Zone.ProcedureType, results.Zone.RampType)))
            {
                return;
            }

            // With no device, nothing is read, so the queued point stays until a later call.
            DielectricOscillationPointStore oscillationPoint = DeviceAvailable ? GetOscillationPoint() : null;

            if (runTrail != null)
            {
                // When the accessory is not active for this instrument the point is dropped; it
                // was already removed from the queue, so it is lost.
                if (runTrail.IsAccessoryActive(AccessoryType, false) == false)
                {
                    oscillationPoint = null;
                }
            }
            foreach (Guid id in AdditionalDielectricVariables)
            {
                if (results.ContainsVariable(id))
                {
                    // With no point, NaN is written for the variable.
                    double value = double.NaN;
                    if (oscillationPoint != null)
                    {
                        if (id == VariableConstants.DEFrequency)
                        {
                            value = oscillationPoint.Frequency;
                        }
                        else if (id == VariableConstants.DEVoltage)
                        {
                            // Voltage is the last value the meter accepted, not a value measured
                            // with this point.
                            value = Voltage;
                        }
                        else if (id == VariableConstants.Capacitance)
                        {
                            value = oscillationPoint.Capacitiance;
                        }
                        else if (id == VariableConstants.DELossTangent)
                        {
                            value = oscillationPoint.DissipationFactor;
                        }
                        else if (id == RheologyVariableConstants.DetaSetupBits)
                        {
                            value = this.DetaSetupBits;
                        }
                    }

                    results.SetValue(id, pointIndex, value, FromExperiment.Yes);
                }
            }
        }

        #endregion

        #region app helpers
        /// <summary>
        /// Reset the accessory.
        /// </summary>
        public ActualCommsError Reset()
        {
            if (Meter != null)
            {
                return Meter.Reset();
            }
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Perform a clear and preset of the bridge
        /// </summary>
        public ActualCommsError SystemPreset()
        {
            if (Meter != null)
            {
                return Meter.SystemPreset();
            }
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Called before the results file is closed, so accessory data can be stored.
        /// </summary>
        public ActualCommsError BeforeEndRun(IResultsFile resultsFile, ArInstrumentRunTrail runTrail)
        {
            // This accessory doesn't need to do anything at this time.
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Called at the end of the run, to ensure that accessory control is turned off
        /// </summary>
        public ActualCommsError OnEndRun(ArInstrumentRunTrail runTrail)
        {
            ActualCommsError error = ActualCommsError.NoError;
            if (DeviceAvailable && Meter != null)
            {
                if (runTrail != null)
                {
                    if (runTrail.IsAccessoryActive(AccessoryType, true))
                    {
                        ActualCommsError err = OnEndControlMeter();
                        // Keeps the first error; since error starts as NoError, this is the
                        // end-control error.
                        if (error.IsNoError && (!err.IsNoError))
                        {
                            error = err;
                        }
                    }
                }
            }
            // Cleared even with no device or no run trail, so a later run never reuses a stale
            // oscillation point.
            OscillationPoint = null;
            return error;
        }

        /// <summary>
        /// End the background thread to talk to the dielectric bridge device.
        /// </summary>
        public void EndBackgroundThread()
        {
            // After Dispose the handler is already null, so the guard only skips extra work.
            if (_alreadyDisposed)
            {
                return;
            }
            if (_backgroundHandler != null)
            {
                _backgroundHandler.EndBackgroundThread();
            }
        }

        /// <summary>
        /// Perform the required actions when calibration stars.
        /// </summary>
        public void OnCalibrationStarted()
        {
            // Now stop the dielectric bridge from measuring, since we need it to read out calibration details.
            ArApplicationHelper.ActiveInstrument.RealTimeParameters.RealTimeScalars()[RheologyScalarIds.Capacitance].SetValue(double.NaN);
        }
        #endregion

        #region Private members

        /// <summary>
        /// Start the background handler.
        /// </summary>
        protected void StartBackground()
        {
            // Stops and disposes any old handler first, so only one background handler ever talks
            // to the meter.
            StopBackground();
            ArInstrument instrument = ArApplicationHelper.ActiveInstrument;
            IArRealTimeParameters realTimeParameters = instrument.RealTimeParameters as IArRealTimeParameters;
            if (realTimeParameters != null)
            {
                // Make sure the capacitance scalar is available.
                realTimeParameters.AddVisibleRealTimeScalar(RheologyScalarIds.Capacitance);
            }
            // The handler is made last, after the capacitance scalar is visible, so it can publish
            // readings into that scalar.
            _backgroundHandler = new DielectricBackground(Meter, this, instrument);
        }

        /// <summary>
        /// Stop the background handler
        /// </summary>
        protected void StopBackground()
        {
            if (_backgroundHandler != null)
            {
                _backgroundHandler.Dispose();
                _backgroundHandler = null;
            }
        }

        #endregion

        #region Private and Protected Members
        /// <summary>
        /// Dispose of the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running, since managed cleanup has already happened here.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the DielectricBridge.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            // Repeat calls do nothing, so Dispose can be called more than once.
            if (_alreadyDisposed)
            {
                return;
            }

            // Dispose managed objects.
            if (isDisposing)
            {
                // Without isDisposing the handler is not touched, since a finalizer must not reach
                // other managed objects.
                if (_backgroundHandler != null) if (_backgroundHandler != null)
                    {
                        _backgroundHandler.Dispose();
                        _backgroundHandler = null;
                    }
            }

            // Indicate this object has been disposed.
            _alreadyDisposed = true;
        }

        /// <summary>Our background thread which communicates with the Dielectric Bridge.</summary>
        private volatile DielectricBackground _backgroundHandler;

        /// <summary>The measured oscillation points waiting to be stored.</summary>
        private List<DielectricOscillationPointStore> _oscillationPoints;

        #endregion
    }
}
