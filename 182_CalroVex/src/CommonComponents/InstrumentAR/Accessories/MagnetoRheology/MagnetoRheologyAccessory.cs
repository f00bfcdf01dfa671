/*
 * Tracks a magneto-rheology cell's connection and readiness so that conditioning steps needing it
 * can be refused, and gives fixed field and frequency limits, both offline and through the
 * accessory interface. StartRefresh must run before ConnectionType or DeviceStatus can report
 * anything but NotConnected and NotReady. It creates a scalar bucket with NaN-seeded status and
 * connection-type entries, subscribes to their changes to raise StatusChanged, and registers the
 * "MR -1" status query for that bucket and for the real-time scalars. CanPerformStep, Status and
 * DeviceAvailable all read those two values. Demagnetize builds a single decaying sine burst and
 * sends it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Accessories;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology
{
    /// <summary>
    /// Magneto-rheology cell driven through the instrument ("MR" command). Its status and
    /// connection type are refreshed in the background; the flux density comes back in the
    /// instrument's data records through the data configuration.
    /// </summary>
    internal class MagnetoRheologyAccessory : IArCommsAccessory
    {
        #region Constants and variables

        private static readonly Guid[] LocalAdditionalMagnetoRheologyVariables = new[]
        {
            ARVariableConstants.MagnetoRheologyFluxDensity
        };

        /// <summary>
        /// Shared static list; VariablesToConfigurationSettings hands out a read-only wrapper over
        /// it, so callers cannot add or remove pairs.
        /// </summary>
        private static readonly List<DataConfigurationToVariable> LocalVariablesToConfigurationSettings = new List<DataConfigurationToVariable>
        {
            new DataConfigurationToVariable(ARVariableConstants.MagnetoRheologyFluxDensity, DataConfigureSettings.MagnetoRheologyFluxDensity)
        };

        /// <summary>
        /// The two limits owned by this accessory. GetAccessoryLimitsOffline walks them in this
        /// order, and LimitsIds wraps this same array.
        /// </summary>
        private static readonly Guid[] MagnetoRheologyLimitsIds = new[]
        {
            ArLimitId.MagnetoRheologyField,
            ArLimitId.MagnetoRheologyFrequency
        };

        /// <summary>
        /// Demagnetization: a sine whose AC field decays from DemagnetizationField to zero over
        /// DemagnetizationDuration, at DemagnetizationFrequency (values of our own choosing).
        /// </summary>
        private const double DemagnetizationField = 1.0;
        private const double DemagnetizationFrequency = 10.0;
        /// <summary>
        /// Used as the burst duration of the only burst, while the DC field stays zero at both
        /// ends, so only the AC part changes over the burst.
        /// </summary>
        private const int DemagnetizationDuration = 20;

        /// <summary>
        /// These two ids are both the keys of the bucket entries and the reply fields of
        /// StatusDefinition, in that order.
        /// </summary>
        private static readonly Guid StatusId = ARScalarIds.ArMagnetoRheologyStatus;
        private static readonly Guid ConnectionTypeId = ARScalarIds.ArMagnetoRheologyConnectionType;

        /// <summary>
        /// Fixed id of the control-scalar bucket that StartRefresh creates.
        /// </summary>
        private static readonly Guid MagnetoRheologyBucketId = new Guid("{8E2F4A17-6D3B-4F0C-A5B9-1C7E3D9F2A64}");

        /// <summary>
        /// "MR -1" asks for the status; the reply holds the status and the connection type.
        /// </summary>
        private static readonly RefreshValueDefinition StatusDefinition =
            new RefreshValueDefinition(ArInstrumentCommand.MagnetoRheologyCommand + " " + (int)MagnetoRheologyWaveType.RequestStatus, new[] { StatusId, ConnectionTypeId }, 1, false);

        /// <summary>
        /// Null until StartRefresh runs; the status getters read null as not connected and not
        /// ready.
        /// </summary>
        private ScalarBucket Bucket { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Only stored here; StartRefresh replaces it with the instrument it is given.
        /// </summary>
        public MagnetoRheologyAccessory(ArInstrument instrument)
        {
            Instrument = instrument;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised once for each change of either the status or the connection-type scalar, so a
        /// reply that changes both fires it twice.
        /// </summary>
        public event EventHandler StatusChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The variables this accessory adds to the results.
        /// </summary>
        public static ReadOnlyCollection<Guid> AdditionalMagnetoRheologyVariables
        {
            // Builds a new wrapper over the shared array on each call.
            get { return new ReadOnlyCollection<Guid>(LocalAdditionalMagnetoRheologyVariables); }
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
        public MagnetoRheologyConnectionType ConnectionType
        {
            get
            {
                if (Bucket == null)
                {
                    return MagnetoRheologyConnectionType.NotConnected;
                }
                // NaN is the seed value from StartRefresh and means no status reply yet. Any other
                // value is truncated to int and cast, so 1.0 becomes the enum member with value 1.
                double value = Bucket[ConnectionTypeId].GetDouble();
                return Double.IsNaN(value) ? MagnetoRheologyConnectionType.NotConnected : (MagnetoRheologyConnectionType)(int)value;
            }
        }

        public MagnetoRheologyStatus DeviceStatus
        {
            get
            {
                if (Bucket == null)
                {
                    return MagnetoRheologyStatus.NotReady;
                }
                double value = Bucket[StatusId].GetDouble();
                // Same rule as ConnectionType: NaN or no bucket counts as not ready.
                return Double.IsNaN(value) ? MagnetoRheologyStatus.NotReady : (MagnetoRheologyStatus)(int)value;
            }
        }

        #endregion

        #region Accessory limit methods

        /// <summary>
        /// Both accessory limits are checked at both ends; any other id is disabled.
        /// </summary>
        public static LimitsRecord.LimitsFlags GetAccessoryLimitType(Guid id)
        {
            if (id == ArLimitId.MagnetoRheologyField || id == ArLimitId.MagnetoRheologyFrequency)
            {
                return LimitsRecord.LimitsFlags.LimitActiveLow | LimitsRecord.LimitsFlags.LimitActiveHigh;
            }
            return LimitsRecord.LimitsFlags.LimitDisabled;
        }

        /// <summary>
        /// The field runs from -1 to 1 and the frequency from 0 to 100, as in the default limits
        /// of ArLimits.
        /// </summary>
        public static double GetAccessoryLimit(Guid id, LimitCheck type)
        {
            // Only the high and low error checks have values; any other check type or unknown id
            // gives NaN. For example, the field with HiError gives 1.0 and with LoError gives
            // -1.0.
            if (id == ArLimitId.MagnetoRheologyField)
            {
                return (type == LimitCheck.HiError) ? 1.0 : (type == LimitCheck.LoError) ? -1.0 : Double.NaN;
            }
            if (id == ArLimitId.MagnetoRheologyFrequency)
            {
                return (type == LimitCheck.HiError) ? 100.0 : (type == LimitCheck.LoError) ? 0.0 : Double.NaN;
            }
            return Double.NaN;
        }

        /// <summary>
        /// Puts the accessory limits into limits when no instrument is connected.
        /// </summary>
        public static void GetAccessoryLimitsOffline(ArLimits limits)
        {
            // A limit that already exists keeps its record, and only the ends its flags mark
            // active are overwritten. A missing limit is added with a fresh value array.
            foreach (var limitId in MagnetoRheologyLimitsIds)
            {
                LimitsRecord.LimitsFlags flags = GetAccessoryLimitType(limitId);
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
                    // The high value goes in slot 1 and the low value in slot 2, with the other
                    // slots zero. For the field this gives {0, 1, -1, 0, 0}; for the frequency it
                    // gives {0, 100, 0, 0, 0}.
                    double[] limitsValues = new double[]
                    {
                        0.0,
                        GetAccessoryLimit(limitId, LimitCheck.HiError),
                        GetAccessoryLimit(limitId, LimitCheck.LoError),
                        0.0,
                        0.0
                    };
                    // The flags are passed as a uint, here LimitActiveLow with LimitActiveHigh.
                    limits.AddAccessoryLimits(limitId, (uint)flags, limitsValues);
                }
            }
        }

        #endregion

        #region IArCommsAccessory methods

        /// <summary>
        /// Leaves the data flags unchanged and adds no variables of its own at run time.
        /// </summary>
        public DataConfigureSettings ExtendDataConfigure(DataConfigureSettings dataFlags, ArInstrumentRunTrail runTrail)
        {
            return dataFlags;
        }

        public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ArInstrumentRunTrail runTrail)
        {
            return new List<DataConfigurationToVariable>();
        }

        public void StartRefresh(ArInstrument instrument)
        {
            Instrument = instrument;
            Bucket = instrument.ControlScalars.AddBucket(MagnetoRheologyBucketId);
            Bucket.Add(StatusId);
            Bucket.Add(ConnectionTypeId);
            // Seeds both entries with NaN so the getters report NotConnected and NotReady until a
            // real reply arrives.
            Bucket[StatusId].SetValue(Double.NaN);
            Bucket[ConnectionTypeId].SetValue(Double.NaN);
            // The handlers are attached after seeding, so the NaN seeds themselves do not raise
            // StatusChanged.
            Bucket[StatusId].SuperValueChanged += OnStatusValueChanged;
            Bucket[ConnectionTypeId].SuperValueChanged += OnStatusValueChanged;

            // The same status query is registered for this bucket and for the real-time scalars;
            // DisableOptionalBackgroundRefresh removes both registrations.
            instrument.AddBackgroundRefresh(new List<RefreshValueDefinition> { StatusDefinition }, Bucket);
            instrument.AddBackgroundRefresh(new List<RefreshValueDefinition> { StatusDefinition }, instrument.RealTimeScalars.Scalars);
            // Asks for a background refresh straight away, without waiting for the status to
            // arrive on its own.
            instrument.ForceBackgroundRefresh();
        }

        public void DisableOptionalBackgroundRefresh(ArInstrument instrument)
        {
            // Does nothing if StartRefresh never ran. The change handlers stay attached, and the
            // bucket keeps its last values.
            if (Bucket != null)
            {
                instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { StatusDefinition }, Bucket);
                instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { StatusDefinition }, instrument.RealTimeScalars.Scalars);
            }
        }

        #endregion

        #region IArAccessoryInternal methods

        /// <summary>
        /// Only conditioning steps that use the magneto-rheology ramp need the cell.
        /// </summary>
        public bool StepNeedsAccessory(ProcedureType procedureType, int rampType)
        {
            return (procedureType == ProcedureType.Conditioning) && (rampType == (int)ArRamp.MagnetoRheologyConditioning);
        }

        /// <summary>
        /// Any number of such steps is allowed in one procedure.
        /// </summary>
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
            // Disabled steps and steps that do not use the cell always pass.
            if (StepNeedsAccessory(step.ProcedureType, step.RampType) && !step.Disabled)
            {
                // Connection is checked before readiness, so an absent cell reports the
                // missing-accessory message rather than not-ready. Before any status reply, both
                // values are NaN, so the step is refused as missing.
                if (ConnectionType == MagnetoRheologyConnectionType.NotConnected)
                {
                    canRun = false;
                    message = String.Format(CultureInfo.CurrentCulture, Resources.CannotRunStepMissingMagnetoRheologyAccessory, step.Name);
                    notificationCode = NotificationNumber.NotifyCannotRunStepMissingMagnetoRheologyAccessory;
                }
                else if (DeviceStatus != MagnetoRheologyStatus.Ready)
                {
                    canRun = false;
                    message = String.Format(CultureInfo.CurrentCulture, Resources.CannotRunStepMagnetoRheologyAccessoryNotReady, step.Name);
                    notificationCode = NotificationNumber.NotifyCannotRunStepMagnetoRheologyAccessoryNotReady;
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

        /// <summary>
        /// Nothing is needed at the end of a run, so both hooks report no error.
        /// </summary>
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
            get { return Resources.MagnetoRheologyAccessoryName; }
        }

        public string SerialNumber
        {
            get { return String.Empty; }
        }

        public ArAccessoryState Status
        {
            // This depends only on the connection type. A connected cell that is not ready still
            // shows Enabled and DeviceAvailable, while CanPerformStep refuses its steps.
            get { return (ConnectionType != MagnetoRheologyConnectionType.NotConnected) ? ArAccessoryState.Enabled : ArAccessoryState.NotAvailable; }
        }

        public string StatusText
        {
            get { return ArAccessories.FormatValue(ARVariableConstants.AccessoryState, (int)Status); }
        }

        public ArAccessoryType AccessoryType
        {
            get { return ArAccessoryType.MagnetoRheology; }
        }

        public bool Enabled
        {
            // Always true, whatever the connection state.
            get { return true; }
        }

        public ReadOnlyCollection<Guid> LimitsIds
        {
            get { return new ReadOnlyCollection<Guid>(MagnetoRheologyLimitsIds); }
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

        public double GetLimit(Guid id, LimitCheck type)
        {
            return GetAccessoryLimit(id, type);
        }

        public bool Matches(IArAccessory accessoryToMatch)
        {
            // Always false, so no other accessory is treated as the same device.
            return false;
        }

        public string GetDeviceConnectedNotification(out ushort notificationCode)
        {
            // This accessory raises no connect or disconnect notification text.
            notificationCode = 0;
            return String.Empty;
        }

        public string GetDeviceDisconnectedNotification(out ushort notificationCode)
        {
            notificationCode = 0;
            return String.Empty;
        }

        /// <summary>
        /// This accessory has no options to store.
        /// </summary>
        public void StoreOptions(ScalarBucket scalarBucket)
        {
        }

        #endregion

        #region Demagnetization

        /// <summary>
        /// Builds the request that demagnetizes the cell.
        /// </summary>
        public MagnetoRheologyRequest MakeDemagnetizationRequest()
        {
            // Makes one burst with zero DC field, an AC field falling from DemagnetizationField to
            // zero, and a constant frequency. The duty cycle is 1.0 and the request is marked
            // ForceWrite. InitialDelay, BurstDelay and BurstEndField stay 0, and the motor trigger
            // stays off. The burst goes through whichever Instrument was last set, by the
            // constructor or by StartRefresh.
            return new MagnetoRheologyRequest(MagnetoRheologyWaveType.Sine, CommsRequestFlags.ForceWrite, Instrument)
            {
                BurstCount = 1,
                BurstDuration = DemagnetizationDuration,
                BurstDcField = 0.0,
                BurstEndDcField = 0.0,
                BurstAcField = DemagnetizationField,
                BurstEndAcField = 0.0,
                Frequency = DemagnetizationFrequency,
                EndFrequency = DemagnetizationFrequency,
                DutyCycle = 1.0
            };
        }

        /// <summary>
        /// Sends the demagnetization request.
        /// </summary>
        public ActualCommsError Demagnetize()
        {
            // Builds a fresh request each time and returns whatever error its Request call
            // reports.
            return MakeDemagnetizationRequest().Request();
        }

        #endregion

        #region Private methods

        private void OnStatusValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            // Copies the handler to a local first, so a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler h = StatusChanged;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
