/*
 * Watches an electro-rheology amplifier through the instrument and decides whether conditioning
 * steps that need it may run. StartRefresh has to come first: it binds the instrument, adds a
 * scalar bucket holding the status and connection type, seeds both with NaN, links their changes
 * to StatusChanged and registers the "ER -1" status refresh. ConnectionType, DeviceStatus, Status
 * and CanPerformStep all read that bucket, so until StartRefresh runs and a reply arrives they
 * report not connected or not ready. The limit members are static, so ArLimits can be filled with
 * no instrument connected. Most run hooks return at once without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Accessories;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.ElectroRheology
{
    /// <summary>
    /// Electro-rheology amplifier driven through the instrument ("ER" command). Its status and
    /// connection type are refreshed in the background; the measured and set voltages and the
    /// current come back in the instrument's data records through the data configuration.
    /// </summary>
    internal class ElectroRheologyAccessory : IArCommsAccessory
    {
        #region Constants and variables

        /// <summary>
        /// Handed out read-only by AdditionalElectroRheologyVariables. These are the same four
        /// variables that the configuration map below pairs with data flags.
        /// </summary>
        private static readonly Guid[] LocalAdditionalElectroRheologyVariables = new[]
        {
            VariableConstants.ERVoltage,
            VariableConstants.ERCurrent,
            VariableConstants.ERSetDCVoltage,
            VariableConstants.ERSetACVoltage
        };

        /// <summary>
        /// Pairs each variable with the data configuration flag that brings it in. Keep it in step
        /// with the variable array above.
        /// </summary>
        private static readonly List<DataConfigurationToVariable> LocalVariablesToConfigurationSettings = new List<DataConfigurationToVariable>
        {
            new DataConfigurationToVariable(VariableConstants.ERVoltage, DataConfigureSettings.ElectroRheologyVoltage),
            new DataConfigurationToVariable(VariableConstants.ERCurrent, DataConfigureSettings.ElectroRheologyCurrent),
            new DataConfigurationToVariable(VariableConstants.ERSetDCVoltage, DataConfigureSettings.ElectroRheologySetVoltage),
            new DataConfigurationToVariable(VariableConstants.ERSetACVoltage, DataConfigureSettings.ElectroRheologySetAcVoltage)
        };

        /// <summary>
        /// The two limits this accessory supplies, walked by GetAccessoryLimitsOffline and exposed
        /// by LimitsIds. An id added here also needs a case in GetAccessoryLimitType and
        /// GetAccessoryLimit. Without those cases it gets LimitDisabled, no entry is written for an
        /// existing record, and a new record gets NaN values.
        /// </summary>
        private static readonly Guid[] ElectroRheologyLimitsIds = new[]
        {
            ArLimitId.ElectroRheologyDutyCycle,
            ArLimitId.ElectroRheologyBurstCount
        };

        /// <summary>
        /// Scalar that receives the device status from the "ER -1" reply.
        /// </summary>
        private static readonly Guid StatusId = ARScalarIds.ArElectroRheologyStatus;
        /// <summary>
        /// Scalar that receives the connection type from the same reply.
        /// </summary>
        private static readonly Guid ConnectionTypeId = ARScalarIds.ArElectroRheologyConnectionType;

        /// <summary>
        /// Id under which StartRefresh adds this accessory's bucket to the instrument's control
        /// scalars.
        /// </summary>
        private static readonly Guid ElectroRheologyBucketId = new Guid("{3C0B6D52-5B7E-4C1A-9F0E-6A4C8D2E1B57}");

        /// <summary>
        /// "ER -1" asks for the status; the reply holds the status and the connection type.
        /// </summary>
        private static readonly RefreshValueDefinition StatusDefinition =
            new RefreshValueDefinition(ArInstrumentCommand.ElectroRheologyCommand + " " + (int)ElectroRheologyWaveType.RequestStatus, new[] { StatusId, ConnectionTypeId }, 1, false);

        /// <summary>
        /// Stays null until StartRefresh runs. The status getters test for null before indexing it.
        /// </summary>
        private ScalarBucket Bucket { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised when either the status scalar or the connection type scalar changes, whatever the
        /// new value is.
        /// </summary>
        public event EventHandler StatusChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The variables this accessory adds to the results.
        /// </summary>
        public static ReadOnlyCollection<Guid> AdditionalElectroRheologyVariables
        {
            // Wraps the shared static array in a new read-only view on each call, so callers
            // cannot alter it through this property.
            get { return new ReadOnlyCollection<Guid>(LocalAdditionalElectroRheologyVariables); }
        }

        /// <summary>
        /// Each variable with the data configuration flag that makes the instrument send it.
        /// </summary>
        public static ReadOnlyCollection<DataConfigurationToVariable> VariablesToConfigurationSettings
        {
            get { return LocalVariablesToConfigurationSettings.AsReadOnly(); }
        }

        public ArInstrument Instrument { get; private set; }

        /// <summary>
        /// Not connected until the first status reply says otherwise.
        /// </summary>
        public ElectroRheologyConnectionType ConnectionType
        {
            get
            {
                if (Bucket == null)
                {
                    return ElectroRheologyConnectionType.NotConnected;
                }
                // The reply value is stored as a double. NaN, the seed set by StartRefresh,
                // remains until the first status reply arrives.
                double value = Bucket[ConnectionTypeId].GetDouble();
                // NaN maps to NotConnected. Any other value is truncated to int and cast, so 2.0
                // gives the enum member with value 2.
                return Double.IsNaN(value) ? ElectroRheologyConnectionType.NotConnected : (ElectroRheologyConnectionType)(int)value;
            }
        }

        public ElectroRheologyStatus DeviceStatus
        {
            get
            {
                if (Bucket == null)
                {
                    return ElectroRheologyStatus.NotReady;
                }
                // Read the same way as the connection type.
                double value = Bucket[StatusId].GetDouble();
                // NaN maps to NotReady. Any other value is truncated to int and cast.
                return Double.IsNaN(value) ? ElectroRheologyStatus.NotReady : (ElectroRheologyStatus)(int)value;
            }
        }

        #endregion

        #region Accessory limit methods

        public static LimitsRecord.LimitsFlags GetAccessoryLimitType(Guid id)
        {
            if (id == ArLimitId.ElectroRheologyDutyCycle || id == ArLimitId.ElectroRheologyBurstCount)
            {
                // Both accessory limits are checked at their high end and their low end.
                return LimitsRecord.LimitsFlags.LimitActiveLow | LimitsRecord.LimitsFlags.LimitActiveHigh;
            }
            // Any id that is not one of the two accessory limits is reported as disabled.
            return LimitsRecord.LimitsFlags.LimitDisabled;
        }

        /// <summary>
        /// The duty cycle runs from 0 to 1 and the burst count from 1 to 2e9, as in the default
        /// limits of ArLimits.
        /// </summary>
        public static double GetAccessoryLimit(Guid id, LimitCheck type)
        {
            if (id == ArLimitId.ElectroRheologyDutyCycle)
            {
                // Any check type other than HiError or LoError returns NaN.
                return (type == LimitCheck.HiError) ? 1.0 : (type == LimitCheck.LoError) ? 0.0 : Double.NaN;
            }
            if (id == ArLimitId.ElectroRheologyBurstCount)
            {
                // For the burst count the high error is 2e9 and the low error is 1.
                return (type == LimitCheck.HiError) ? 2e9 : (type == LimitCheck.LoError) ? 1.0 : Double.NaN;
            }
            return Double.NaN;
        }

        /// <summary>
        /// Puts the accessory limits into limits when no instrument is connected.
        /// </summary>
        public static void GetAccessoryLimitsOffline(ArLimits limits)
        {
            foreach (var limitId in ElectroRheologyLimitsIds)
            {
                LimitsRecord.LimitsFlags flags = GetAccessoryLimitType(limitId);
                // For an existing record, only the ends that its flags mark as active are
                // overwritten. Otherwise a new record is built and added.
                if (limits.HasLimit(limitId))
                {
                    if ((flags & LimitsRecord.LimitsFlags.LimitActiveHigh) != 0)
                    {
                        limits.SetLimit(limitId, LimitCheck.HiError, GetAccessoryLimit(limitId, LimitCheck.HiError));
                    }
                    if ((flags & LimitsRecord.LimitsFlags.LimitActiveLow) != 0)
                    {
                        limits.SetLimit(limitId, LimitCheck.LoError, GetAccessoryLimit(limitId, LimitCheck.LoError));
                    }
                }
                else
                {
                    // The high error goes at index 1 and the low error at index 2, with zeros in
                    // the other slots. Duty cycle gives {0, 1.0, 0.0, 0, 0}; burst count gives {0,
                    // 2e9, 1.0, 0, 0}.
                    double[] limitsValues = new double[]
                    {
                        0.0,
                        GetAccessoryLimit(limitId, LimitCheck.HiError),
                        GetAccessoryLimit(limitId, LimitCheck.LoError),
                        0.0,
                        0.0
                    };
                    limits.AddAccessoryLimits(limitId, (uint)flags, limitsValues);
                }
            }
        }

        #endregion

        #region IArCommsAccessory methods

        public DataConfigureSettings ExtendDataConfigure(DataConfigureSettings dataFlags, ArInstrumentRunTrail runTrail)
        {
            // Returns dataFlags unchanged. The electro-rheology flags are paired with their
            // variables in VariablesToConfigurationSettings.
            return dataFlags;
        }

        public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ArInstrumentRunTrail runTrail)
        {
            // Always returns an empty list, so this accessory adds no data configuration
            // variables.
            return new List<DataConfigurationToVariable>();
        }

        public void StartRefresh(ArInstrument instrument)
        {
            Instrument = instrument;
            // The bucket is keyed by ElectroRheologyBucketId in the instrument's control scalars.
            Bucket = instrument.ControlScalars.AddBucket(ElectroRheologyBucketId);
            Bucket.Add(StatusId);
            Bucket.Add(ConnectionTypeId);
            // Seeding with NaN makes the getters report NotReady and NotConnected until a reply
            // arrives.
            Bucket[StatusId].SetValue(Double.NaN);
            Bucket[ConnectionTypeId].SetValue(Double.NaN);
            // The handlers are attached before the refresh is registered, so the first reply
            // raises StatusChanged.
            Bucket[StatusId].SuperValueChanged += OnStatusValueChanged;
            Bucket[ConnectionTypeId].SuperValueChanged += OnStatusValueChanged;

            // Registers the same status request twice: once for this bucket, which the getters
            // read, and once for the instrument's real-time scalars.
            instrument.AddBackgroundRefresh(new List<RefreshValueDefinition> { StatusDefinition }, Bucket);
            instrument.AddBackgroundRefresh(new List<RefreshValueDefinition> { StatusDefinition }, instrument.RealTimeScalars.Scalars);
            // Asks the instrument for a background refresh right after the request is registered.
            instrument.ForceBackgroundRefresh();
        }

        public void DisableOptionalBackgroundRefresh(ArInstrument instrument)
        {
            // Does nothing if StartRefresh never ran. It removes exactly the two registrations
            // StartRefresh added. The bucket and the change handlers stay in place, so the getters
            // keep the last values received.
            if (Bucket != null)
            {
                instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { StatusDefinition }, Bucket);
                instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { StatusDefinition }, instrument.RealTimeScalars.Scalars);
            }
        }

        #endregion

        #region IArAccessoryInternal methods

        public bool StepNeedsAccessory(ProcedureType procedureType, int rampType)
        {
            // Only conditioning steps with the electro-rheology ramp type need the amplifier.
            return (procedureType == ProcedureType.Conditioning) && (rampType == (int)ControlRampType.ElectroRheology);
        }

        public bool AllowMultipleSteps(ProcedureType procedureType, int rampType, out string message, out ushort notificationCode)
        {
            message = String.Empty;
            notificationCode = 0;
            return true;
        }

        public bool CanPerformStep(IProcedure step, ArInstrument instrument, out string message, out ushort notificationCode)
        {
            bool canRun = true;
            message = String.Empty;
            notificationCode = 0;
            // Disabled steps, and steps that do not need the accessory, pass without any check.
            if (StepNeedsAccessory(step.ProcedureType, step.RampType) && !step.Disabled)
            {
                // The connection is checked before readiness. A missing amplifier therefore gives
                // the missing-accessory message rather than the not-ready message.
                if (ConnectionType == ElectroRheologyConnectionType.NotConnected)
                {
                    canRun = false;
                    message = String.Format(CultureInfo.CurrentCulture, Resources.CannotRunStepMissingElectroRheologyAccessory, step.Name);
                    notificationCode = NotificationNumber.NotifyCannotRunStepMissingElectroRheologyAccessory;
                }
                else if (DeviceStatus != ElectroRheologyStatus.Ready)
                {
                    canRun = false;
                    message = String.Format(CultureInfo.CurrentCulture, Resources.CannotRunStepElectroRheologyAccessoryNotReady, step.Name);
                    notificationCode = NotificationNumber.NotifyCannotRunStepElectroRheologyAccessoryNotReady;
                }
            }
            return canRun;
        }

        /// <summary>
        /// Nothing to store: the electro-rheology values arrive in the data records.
        /// </summary>
        public void StoreValuesIfRequired(ResultsMatrix results, int pointIndex, double elapsedTime, DateTime stepStartTime, ArInstrumentRunTrail runTrail, IArBlockData dataRecord, bool doConvertInstrumentValues = true)
        {
        }

        public ActualCommsError BeforeEndRun(IResultsFile resultsFile, ArInstrumentRunTrail runTrail)
        {
            return ActualCommsError.NoError;
        }

        public ActualCommsError OnEndRun(ArInstrumentRunTrail runTrail)
        {
            return ActualCommsError.NoError;
        }

        public void EndBackgroundThread()
        {
        }

        #endregion

        #region IArAccessory Properties

        public string Name
        {
            get { return Resources.ElectroRheologyAccessoryName; }
        }

        public string SerialNumber
        {
            get { return String.Empty; }
        }

        public ArAccessoryState Status
        {
            // Enabled for any connection type other than NotConnected, whatever the DeviceStatus
            // is.
            get { return (ConnectionType != ElectroRheologyConnectionType.NotConnected) ? ArAccessoryState.Enabled : ArAccessoryState.NotAvailable; }
        }

        public string StatusText
        {
            get { return ArAccessories.FormatValue(ARVariableConstants.AccessoryState, (int)Status); }
        }

        public ArAccessoryType AccessoryType
        {
            get { return ArAccessoryType.ElectroRheology; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public ReadOnlyCollection<Guid> LimitsIds
        {
            get { return new ReadOnlyCollection<Guid>(ElectroRheologyLimitsIds); }
        }

        public bool DeviceAvailable
        {
            // A connected amplifier that is not ready still counts as available. Readiness is
            // enforced only in CanPerformStep.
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

        public double GetLimit(Guid id, LimitCheck type)
        {
            return GetAccessoryLimit(id, type);
        }

        public bool Matches(IArAccessory accessoryToMatch)
        {
            // Returns false for any accessory passed in.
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
        }

        #endregion

        #region Private methods

        private void OnStatusValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the null test and
            // the call cannot lead to a call on null.
            EventHandler h = StatusChanged;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
