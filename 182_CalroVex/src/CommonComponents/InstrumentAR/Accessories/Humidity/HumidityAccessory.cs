/*
 * Exposes a humidity accessory on an AR instrument. It keeps a scalar bucket of humidity readings
 * filled by background refreshes and treats a NaN reading as meaning the unit or its probe is
 * absent. While a run is active it adds humidity variables to results and stores their values.
 * StartRefresh must run first, since it creates the bucket that Connected, ProbeConnected,
 * Humidity and result storage read. When the status scalar changes, the accessory adds or removes
 * the extra refreshes and raises or restores the instrument's temperature wait tolerance. It also
 * owns an optional HumiditySweep: motor commands are forwarded to it, and replacing it, ending a
 * run or disposing stops and disposes it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Accessories;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Humidity
{
   internal class HumidityAccessory : IArCommsAccessory
   {
      #region Constants and variables

      /// <summary>
      /// Variables added to a results zone whenever the humidity reading is present; the probe pair
      /// below is added only when the probe reading is present as well.
      /// </summary>
      private static readonly Guid[] LocalAdditionalHumidityVariables = new[]
      {
         RheologyVariableConstants.HumidityMeasured,
         ARVariableConstants.ChamberHumidity
      };
      private static readonly Guid[] LocalAdditionalProbeHumidityVariables = new[]
      {
         ARVariableConstants.HumidyProbeTemperature,
         ARVariableConstants.ProbeHumidity
      };
      /// <summary>
      /// Unlike LocalAdditionalHumidityVariables, this pairs the measured humidity with the probe
      /// temperature and probe humidity rather than with the chamber humidity.
      /// </summary>
      public static readonly Guid[] StandardHumidityVariables = new[]
      {
         RheologyVariableConstants.HumidityMeasured,
         ARVariableConstants.HumidyProbeTemperature,
         ARVariableConstants.ProbeHumidity
      };

      private static readonly Guid HumidityValueId = RheologyScalarIds.HumidityMeasured;
      private static readonly Guid HumidityStatusId = ARScalarIds.ArHumidityStatus;
      private static readonly Guid ChamberHumidityValueId = ARScalarIds.ChamberHumidity;
      private static readonly Guid ProbeHumidityValueId = ARScalarIds.ProbeHumidity;
      private static readonly Guid ProbeTemperatureValueId = ARScalarIds.HumidityProbeTemperature;

      /// <summary>
      /// Fixed id under which StartRefresh registers this accessory's bucket with the instrument's
      /// control scalars.
      /// </summary>
      private static readonly Guid HumidityBucketId = new Guid("{7F1E68DE-FF79-4C00-8A14-EC322054FEC7}");

      /// <summary>
      /// Each definition pairs an instrument read command with the scalar id its reply fills; the
      /// command strings are the same as ArInstrumentCommand's humidity constants, and only the
      /// humidity read passes true as its last argument.
      /// </summary>
      private static readonly RefreshValueDefinition HumidityValueDefinition = new RefreshValueDefinition("READ HUMIDITY", new[] { HumidityValueId }, 1, true);
      private static readonly RefreshValueDefinition ChamberHumidityValueDefinition = new RefreshValueDefinition("UNIRD 524296", new[] { ChamberHumidityValueId }, 1, false);
      private static readonly RefreshValueDefinition ProbeHumidityValueDefinition = new RefreshValueDefinition("UNIRD 589824", new[] { ProbeHumidityValueId }, 1, false);
      private static readonly RefreshValueDefinition ProbeTemperatureValueDefinition = new RefreshValueDefinition("UNIRD 589825", new[] { ProbeTemperatureValueId }, 1, false);

      /// <summary>
      /// Created in StartRefresh and null before that, which makes Connected and ProbeConnected
      /// report false.
      /// </summary>
      private ScalarBucket Bucket { get; set; }
      private bool _alreadyDisposed;
      #endregion

      #region Constructor
      public HumidityAccessory(ArInstrument instrument)
      {
         Instrument = instrument;
         Instrument.MotorControl.MotorCommandSent += MotorControl_MotorCommandSent;
         // Captures the user's temperature wait tolerance once, so HumidityStatusChanged can
         // restore it after raising it while the accessory is connected.
         _userTemperatureTolerance = Instrument.ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitTolerance;
      }

      #endregion

      #region Events
      public event EventHandler StatusChanged;
      #endregion

      #region Properties

      public static ReadOnlyCollection<Guid> AccessoryLimitsIds
      {
         // Builds a fresh read-only wrapper over the shared array on each call, so callers cannot
         // change HumidityLimitsIds through it.
         get { return new ReadOnlyCollection<Guid>(HumidityLimitsIds); }
      }
      private static readonly Guid[] HumidityLimitsIds = new[]
      {
         ArLimitId.TemperatureTolerance
      };

      public bool Connected
      {
         // Only a NaN humidity reading counts as absent; any other value counts as connected,
         // including the preset written in StartRefresh.
         get { return (Bucket != null) ? !Double.IsNaN(Bucket[HumidityValueId].GetDouble()) : false; }
      }
      public bool ProbeConnected
      {
         // Probe presence also requires the main humidity reading, so a probe value alone never
         // reports connected.
         get { return (Bucket != null) ? Connected && !Double.IsNaN(Bucket[ProbeHumidityValueId].GetDouble()) : false; }
      }
      public ArInstrument Instrument { get; private set; }

      /// <summary>
      /// Humidity sweep controller
      /// </summary>
      public HumiditySweep HumiditySweep
      {
         get { return _humiditySweep; }
         // Assigning a new sweep first stops and disposes the current one through
         // StopHumiditySweep, which blocks until that sweep's thread has ended.
         set { StopHumiditySweep(); _humiditySweep = value; }
      }
      public double Humidity
      {
         // No null check: reading this before StartRefresh has created the bucket throws.
         get { return Bucket[HumidityValueId].GetDouble(); }
      }
      private HumiditySweep _humiditySweep;
      #endregion

      #region Accessory limit methods
      /// <summary>
      /// Only the temperature tolerance limit is active, flagged as active high; every other id is
      /// disabled.
      /// </summary>
      public static LimitsRecord.LimitsFlags GetAccessoryLimitType(Guid id)
      {
         if (id == ArLimitId.TemperatureTolerance)
         {
            return LimitsRecord.LimitsFlags.LimitActiveHigh;
         }
         return LimitsRecord.LimitsFlags.LimitDisabled;
      }

      /// <summary>
      /// Updates an existing limit or adds a new five-value record for each id. Trace for
      /// TemperatureTolerance: its flags are LimitActiveHigh, so only the LoError branches run and
      /// GetAccessoryLimit returns 0.5. An existing limit gets LoError set to 0.5, while a new
      /// record is added as {1.0, 1.0, 0.5, 0.0, 0.0}.
      /// </summary>
      public static void GetAccessoryLimitsOffline(ArLimits limits)
      {
         foreach (var limitId in HumidityLimitsIds)
         {
            if (limits.HasLimit(limitId))
            {
               LimitsRecord.LimitsFlags flags = GetAccessoryLimitType(limitId);
               if ((flags & LimitsRecord.LimitsFlags.LimitActiveLow) != 0)
               {
                  limits.SetLimit(limitId, LimitCheck.HiError, GetAccessoryLimit(limitId, LimitCheck.HiError));
               }
               if ((flags & LimitsRecord.LimitsFlags.LimitActiveHigh) != 0)
               {
                  limits.SetLimit(limitId, LimitCheck.LoError, GetAccessoryLimit(limitId, LimitCheck.LoError));
               }
            }
            else
            {
               // Default record used when the limits object has no entry for this id; positions 1
               // and 2 are overwritten below depending on the flags.
               double[] limitsValues = new double[]
               {
                  1.0,
                  1.0,
                  1.0,
                  0.0,
                  0.0
               };
               LimitsRecord.LimitsFlags flags = GetAccessoryLimitType(limitId);
               if ((flags & LimitsRecord.LimitsFlags.LimitActiveLow) != 0)
               {
                  limitsValues[1] = GetAccessoryLimit(limitId, LimitCheck.HiError);
               }
               if ((flags & LimitsRecord.LimitsFlags.LimitActiveHigh) != 0)
               {
                  limitsValues[2] = GetAccessoryLimit(limitId, LimitCheck.LoError);
               }
               limits.AddAccessoryLimits(limitId, (uint)flags, limitsValues);
            }
         }
      }
      /// <summary>
      /// Static counterpart to GetLimit that assumes the accessory is present: the lower error
      /// bound for temperature tolerance is MinTemperatureTolerance, and every other case gives
      /// NaN.
      /// </summary>
      public static double GetAccessoryLimit(Guid id, LimitCheck type)
      {
         if (id == ArLimitId.TemperatureTolerance)
         {
            return (type == LimitCheck.LoError) ? MinTemperatureTolerance : Double.NaN;
         }
         return Double.NaN;
      }

      #endregion

      #region AccessoryStep methods

      /// <summary>
      /// Adds only the humidity variables missing from the zone's matrix and reports whether any
      /// were added, so a repeated call returns false. Nothing is added while Connected is false.
      /// </summary>
      public bool AddVariablesIfRequired(IResultsZone zone, ProcedureStep procedureStep)
      {
         bool variableAdded = false;
         if (Connected)
         {
            foreach (var variableId in LocalAdditionalHumidityVariables)
            {
               if (!zone.Matrix.ContainsVariable(variableId))
               {
                  zone.Matrix.AddVariable(variableId);
                  variableAdded = true;
               }
            }
            if (ProbeConnected)
            {
               foreach (var variableId in LocalAdditionalProbeHumidityVariables)
               {
                  if (!zone.Matrix.ContainsVariable(variableId))
                  {
                     zone.Matrix.AddVariable(variableId);
                     variableAdded = true;
                  }
               }
            }
         }
         return variableAdded;
      }

      /// <summary>
      /// Humidity adds no data configuration: the flags come back unchanged and the extra variable
      /// list is empty.
      /// </summary>
      public DataConfigureSettings ExtendDataConfigure(DataConfigureSettings dataFlags, ArInstrumentRunTrail runTrail)
      {
         return dataFlags;
      }
      public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ArInstrumentRunTrail runTrail)
      {
         return new List<DataConfigurationToVariable>();
      }

      /// <summary>
      /// Creates the bucket, subscribes to humidity value and status changes, and registers the
      /// humidity and chamber reads for both this bucket and the instrument's real-time scalars,
      /// then forces a refresh. Dispose removes the same registrations, so the two lists must stay
      /// in step with the ones there.
      /// </summary>
      public void StartRefresh(ArInstrument instrument)
      {
         Bucket = instrument.ControlScalars.AddBucket(HumidityBucketId);
         Bucket.Add(HumidityValueId);
         Bucket.Add(ChamberHumidityValueId);
         // Presets the humidity scalar to a value that is not NaN, so Connected reads true until a
         // refresh replaces it.
         Bucket[HumidityValueId].SetValue(-10000.0);
         Bucket.Add(HumidityStatusId);

         Bucket[HumidityValueId].SuperValueChanged += HumidityValueChanged;
         Bucket[HumidityStatusId].SuperValueChanged += HumidityStatusChanged;

         UpdateStatus();

         instrument.AddBackgroundRefresh(new List<RefreshValueDefinition> { HumidityValueDefinition, ChamberHumidityValueDefinition }, Bucket);
         instrument.AddBackgroundRefresh(new List<RefreshValueDefinition> { HumidityValueDefinition, ChamberHumidityValueDefinition }, Instrument.RealTimeScalars.Scalars);

         // The chamber and probe reads are added here only if Connected holds at this point;
         // otherwise HumidityStatusChanged adds them when the status turns connected.
         if (Connected)
         {
            StartRefreshAdditionalValues(instrument);
         }

         instrument.ForceBackgroundRefresh();
      }

      /// <summary>
      /// Removes only the humidity read from both targets, plus the chamber and probe reads on the
      /// bucket; the chamber read that StartRefresh registered for the real-time scalars stays in
      /// place.
      /// </summary>
      public void DisableOptionalBackgroundRefresh(ArInstrument instrument)
      {
         instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { HumidityValueDefinition }, Bucket);
         instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { HumidityValueDefinition }, Instrument.RealTimeScalars.Scalars);
         StopRefreshAdditionalValues(instrument);
      }

      private void HumidityValueChanged(object sender, SuperValueChangedEventArgs e)
      {
         // Writes the current Connected result into the bucket's humidity status entry on every
         // humidity change.
         Bucket[ARVariableConstants.ArHumidityStatus].SetValue(Connected);
      }
      /// <summary>
      /// Turns the optional refreshes on or off to match Connected and adjusts the temperature wait
      /// tolerance. While connected the tolerance is at least MinTemperatureTolerance, so a user
      /// value of 0.2 becomes 0.5 and 1.0 stays 1.0. When disconnected, the value captured in the
      /// constructor is restored. StatusChanged is raised only after these changes.
      /// </summary>
      private void HumidityStatusChanged(object sender, SuperValueChangedEventArgs e)
      {
         if (Connected)
         {
            Instrument.AddBackgroundRefresh(new List<RefreshValueDefinition> { HumidityValueDefinition }, Instrument.RealTimeScalars.Scalars);
            StartRefreshAdditionalValues(Instrument);
            Instrument.ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitTolerance = Math.Max(_userTemperatureTolerance, MinTemperatureTolerance);
         }
         else
         {
            Instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { HumidityValueDefinition }, Instrument.RealTimeScalars.Scalars);
            StopRefreshAdditionalValues(Instrument);
            Instrument.ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitTolerance = _userTemperatureTolerance;
         }

         // Copying the delegate before the null check means a handler removed on another thread
         // between check and call cannot cause a null invocation.
         EventHandler h = StatusChanged;
         if (h != null)
         {
            h(this, EventArgs.Empty);
         }
         UpdateStatus();
      }
      /// <summary>
      /// Each read is registered on its own and only against the bucket;
      /// StopRefreshAdditionalValues must remove the same three definitions.
      /// </summary>
      private void StartRefreshAdditionalValues(ArInstrument instrument)
      {
         instrument.AddBackgroundRefresh(new List<RefreshValueDefinition> { ChamberHumidityValueDefinition }, Bucket);
         instrument.AddBackgroundRefresh(new List<RefreshValueDefinition> { ProbeHumidityValueDefinition }, Bucket);
         instrument.AddBackgroundRefresh(new List<RefreshValueDefinition> { ProbeTemperatureValueDefinition }, Bucket);
      }
      private void StopRefreshAdditionalValues(ArInstrument instrument)
      {
         instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { ChamberHumidityValueDefinition }, Bucket);
         instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { ProbeHumidityValueDefinition }, Bucket);
         instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { ProbeTemperatureValueDefinition }, Bucket);
      }
      private void UpdateStatus()
      {
      }

      /// <summary>
      /// Only conditioning steps whose ramp type equals ConditioningCntrlType.Humidity cast to int
      /// need this accessory.
      /// </summary>
      public bool StepNeedsAccessory(ProcedureType procedureType, int rampType)
      {
         return (procedureType == ProcedureType.Conditioning) && (rampType == (int)ConditioningCntrlType.Humidity);
      }
      /// <summary>
      /// Steps that are disabled or don't need the accessory always pass. A humidity conditioning
      /// step fails when the device is unavailable, returning a message formatted with the step
      /// name and notification code 33034.
      /// </summary>
      public bool CanPerformStep(IProcedure step, ArInstrument instrument, out string message, out ushort notificationCode)
      {
         bool canRun = true;
         message = String.Empty;
         notificationCode = 0;
         if (StepNeedsAccessory(step.ProcedureType, step.RampType) && !step.Disabled)
         {
            canRun = DeviceAvailable;
            if (!canRun)
            {
               message = String.Format(CultureInfo.CurrentCulture, Properties.Resources.CannotRunStepMissingHumidityAccessory, step.Name);
               notificationCode = 33034;
            }
         }

         return canRun;
      }
      public bool AllowMultipleSteps(ProcedureType procedureType, int rampType, out string message, out ushort notificationCode)
      {
         message = String.Empty;
         notificationCode = 0;
         return true;
      }
      /// <summary>
      /// Enabled is always true here, so the run trail decides. A null trail stores values, while a
      /// trail reporting the accessory inactive skips storing. Probe values are stored only while
      /// the probe reading is present.
      /// </summary>
      public void StoreValuesIfRequired(ResultsMatrix results, int pointIndex, double elapsedTime, DateTime stepStartTime, ArInstrumentRunTrail runTrail, IArBlockData dataRecord, bool doConvertInstrumentValues = true)
      {
         bool accessoryActive = Enabled;
         if (runTrail != null)
         {
            if (!runTrail.IsAccessoryActive(AccessoryType, false))
            {
               accessoryActive = false;
            }
         }
         if (accessoryActive)
         {
            StoreValuesToResults(LocalAdditionalHumidityVariables, results, pointIndex);
            if (ProbeConnected)
            {
               StoreValuesToResults(LocalAdditionalProbeHumidityVariables, results, pointIndex);
            }
         }
      }

      /// <summary>
      /// Stops the sweep before the run ends and returns its failure reason, or NoError when there
      /// is no sweep.
      /// </summary>
      public ActualCommsError BeforeEndRun(IResultsFile resultsFile, ArInstrumentRunTrail runTrail)
      {
         return StopHumiditySweep();
      }
      public ActualCommsError OnEndRun(ArInstrumentRunTrail runTrail)
      {
         ActualCommsError err = ActualCommsError.NoError;
         if (DeviceAvailable)
         {
            if (runTrail != null)
            {
               if (runTrail.IsAccessoryActive(AccessoryType, true))
               {
               }
            }
         }
         return err;
      }
      public void EndBackgroundThread()
      {
      }
      /// <summary>
      /// Offers the measured humidity as a step termination variable only while connected;
      /// otherwise the list is empty.
      /// </summary>
      public List<Guid> GetStepTerminationVariables()
      {
         var terminationVariables = new List<Guid>();
         if (Connected)
         {
            terminationVariables.Add(HumidityValueId);
         }
         return terminationVariables;
      }

      #endregion

      #region IArAccessory Properties
      public string Name
      {
         get { return Properties.Resources.HumidityAccessoryName; }
      }
      public string SerialNumber
      {
         get { return String.Empty; }
      }
      public ArAccessoryState Status
      {
         // Status is derived only from Connected, so DeviceAvailable below is true exactly when
         // Connected is.
         get { return Connected ? ArAccessoryState.Enabled : ArAccessoryState.NotAvailable; }
      }
      public string StatusText
      {
         get { return ArAccessories.FormatValue(ARVariableConstants.AccessoryState, (int)Status); }
      }
      public ArAccessoryType AccessoryType
      {
         get { return ArAccessoryType.Humidity; }
      }
      public bool Enabled
      {
         get { return true; }
      }
      public ReadOnlyCollection<Guid> LimitsIds
      {
         get { return new ReadOnlyCollection<Guid>(HumidityLimitsIds); }
      }


      public bool DeviceAvailable
      {
         get { return Status == ArAccessoryState.Enabled; }
      }
      public DeviceProvider DeviceProvider
      {
         get { return DeviceProvider.None; }
      }

      #endregion

      #region IArAccessory methods

      public LimitsRecord.LimitsFlags GetLimitType(Guid id)
      {
         return GetAccessoryLimitType(id);
      }

      /// <summary>
      /// With the device available, the tolerance's lower bound is MinTemperatureTolerance (0.5).
      /// Otherwise it falls back to the instrument's tolerance limits at index 2, the same slot
      /// GetAccessoryLimitsOffline fills. Upper bounds and other ids give NaN.
      /// </summary>
      public double GetLimit(Guid id, LimitCheck type)
      {
         if (DeviceAvailable)
         {
            if (id == ArLimitId.TemperatureTolerance)
            {
               return (type == LimitCheck.LoError) ? MinTemperatureTolerance : Double.NaN;
            }
         }
         else
         {
            if (id == ArLimitId.TemperatureTolerance)
            {
               return (type == LimitCheck.LoError) ? ArLimits.TemperatureToleranceLimits[2] : Double.NaN;
            }
         }
         return Double.NaN;
      }

      public bool Matches(IArAccessory accessoryToMatch)
      {
         return false;
      }
      public string GetDeviceConnectedNotification(out ushort notificationCode)
      {
         notificationCode = 0;
         return String.Empty;
      }
      public string GetDeviceDisconnectedNotification(out ushort notificationCode)
      {
         notificationCode = 0;
         return String.Empty;
      }

      public void StoreOptions(ScalarBucket scalarBucket)
      {
         if (DeviceAvailable)
         {
         }
      }
      #endregion

      #region IDisposable

      /// <summary>
      /// IDisposable
      /// </summary>
      public void Dispose()
      {
         // Calling the dispose method
         Dispose(true);
         GC.SuppressFinalize(this);
      }
      #endregion

      #region Private methods

      /// <summary>
      /// Forwards each motor command to the current sweep, which starts itself when
      /// BeginAtMotorStart is set and it has not started yet.
      /// </summary>
      private void MotorControl_MotorCommandSent(object sender, EventArgs e)
      {
         if (HumiditySweep != null)
         {
            HumiditySweep.OnMotorCommandSent();
         }
      }

      ///<summary>
      /// Store the humidity values to the results
      /// </summary>
      private void StoreValuesToResults(IEnumerable<Guid> variableIds, ResultsMatrix results, int pointIndex)
      {
         // Writes only variables already in the results matrix; a variable missing from the bucket
         // is stored as NaN, so the point still gets a value.
         foreach (var variableId in variableIds)
         {
            if (results.ContainsVariable(variableId))
            {
               double value = Double.NaN;
               if (Bucket.Contains(variableId))
               {
                  value = Bucket[variableId].GetDouble();
               }
               results.SetValue(variableId, pointIndex, value, FromExperiment.LocalPlot1);
            }
         }
      }
      /// <summary>
      /// Guarded by _alreadyDisposed, so a second call does nothing. The motor event is
      /// unsubscribed first, so no motor command can start the sweep after it has been stopped.
      /// </summary>
      private void Dispose(bool isDisposing)
      {
         if (_alreadyDisposed)
         {
            return;
         }

         if (isDisposing)
         {
            if (Instrument != null)
               Instrument.MotorControl.MotorCommandSent -= MotorControl_MotorCommandSent;
            // Detaches the bucket handlers and ends the background reads added by StartRefresh.
            if (Bucket != null && Instrument != null)
            {
               Bucket[HumidityValueId].SuperValueChanged -= HumidityValueChanged;
               Bucket[HumidityStatusId].SuperValueChanged -= HumidityStatusChanged;
               Instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { HumidityValueDefinition, ChamberHumidityValueDefinition }, Bucket);
               Instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { HumidityValueDefinition, ChamberHumidityValueDefinition }, Instrument.RealTimeScalars.Scalars);
               StopRefreshAdditionalValues(Instrument);
            }
            StopHumiditySweep();
         }
         _alreadyDisposed = true;
      }
      /// <summary>
      /// Lowest temperature wait tolerance allowed while the humidity accessory is connected, and
      /// the lower error bound reported for the tolerance limit.
      /// </summary>
      private const double MinTemperatureTolerance = 0.5;
      #endregion

      #region Humidity Sweep handling

      /// <summary>
      /// Reads FailReason after Stop has joined the sweep thread and before Dispose, so the result
      /// reflects how the sweep ended. The field is cleared directly because going through the
      /// HumiditySweep setter would call this method again.
      /// </summary>
      private ActualCommsError StopHumiditySweep()
      {
         ActualCommsError status = ActualCommsError.NoError;
         if (HumiditySweep != null)
         {
            HumiditySweep.Stop();
            status = HumiditySweep.FailReason;
            HumiditySweep.Dispose();
            _humiditySweep = null;
         }
         return status;
      }
      #endregion

      private double _userTemperatureTolerance;
   }
}
