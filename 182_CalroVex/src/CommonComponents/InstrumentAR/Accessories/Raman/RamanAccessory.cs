/*
 * Tracks whether a Raman accessory is fitted and, when a run starts moving the motor, starts an
 * OMNIC spectral collection series. StartRefresh creates a scalar bucket for the front smart-slot
 * ids, hooks change handlers and registers a background refresh; ConnectionType reads that bucket,
 * and Status, Enabled and DeviceAvailable all derive from it. SetSettings arms the accessory
 * (RamanSet) and creates the OMNIC COM object once. Each MotorCommandSent event calls
 * StartRamanExperiment, which disarms and, on a new thread after the delay, sends the
 * collect-series command if the instrument is still running. OnEndRun disarms, and Dispose unhooks
 * the handlers and releases the COM object.
 */
using OmnicComLib;
using System;
using System.Runtime.InteropServices;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using System.Collections.ObjectModel;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Accessories;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Raman
{
    internal class RamanAccessory : IArCommsAccessory, IDisposable
    {
        /// <summary>
        /// The two commands differ only by the trailing POLLING keyword; StartRamanExperiment sends
        /// the one without it when IsSynchronized is true.
        /// </summary>
        private const string CollectSeriesUnsync = @"invoke collectseries ""Series Title"" FULLAUTO POLLING";
        private const string CollectSeriesSync = @"invoke collectseries ""Series Title"" FULLAUTO";
        private const string MenuStatus = @"menustatus collectseries";

        /// <summary>
        /// Passed to Monitor.TryEnter as an int, so it is a wait of 10 milliseconds.
        /// </summary>
        private const int startCollectseriesTimeOut = 10;

        private static readonly Guid RamanBucketId = new Guid("{a567a474-0574-4d06-b9f5-b6ecc93dd3d0}");
        private static readonly Guid RamanAccessoryConnectionTypeId = ARScalarIds.ArRamanAccessoryConnectionType;
        private static readonly Guid RamanAccessoryConnectionTypeDisplayId = ARScalarIds.ArRamanAccessoryConnectionTypeDisplay;

        private static readonly Guid SmartSwapFrontId = ARScalarIds.SmartFrontId;
        private static readonly Guid SmartSwapFrontSubId = ARScalarIds.SmartFrontSubId;

        private bool _alreadyDisposed;

        /// <summary>
        /// One static instance is used both to register the background refresh in StartRefresh and
        /// to remove it in DisableOptionalBackgroundRefresh.
        /// </summary>
        private static readonly RefreshValueDefinition RamanAccessoryStatusDefinition =
            new RefreshValueDefinition("SMARTIDS",
                                       new[]
                                       {
                                           ARScalarIds.SmartLeftId,
                                           ARScalarIds.SmartLeftSubId,
                                           ARScalarIds.SmartRightId,
                                           ARScalarIds.SmartRightSubId,
                                           SmartSwapFrontId,
                                           SmartSwapFrontSubId,
                                           ARScalarIds.SmartSplit,
                                           ARScalarIds.SmartOther

                                       });

        /// <summary>
        /// Null until StartRefresh runs; ConnectionType and Dispose check for null, and
        /// UpdateStatus is only reached after StartRefresh has set it.
        /// </summary>
        private ScalarBucket Bucket { get; set; }

        public ArInstrument Instrument { get; private set; }

        /// <summary>
        /// Arming flag: set by SetSettings and cleared when an experiment is launched or by
        /// OnEndRun, so each SetSettings call allows at most one launch.
        /// </summary>
        public bool RamanSet { get; set; }
        public bool IsSynchronized { get; private set; }
        /// <summary>
        /// Holds delayTime × 1000 truncated to an int (2.5 gives 2500) and is passed to
        /// Thread.Sleep, which counts milliseconds.
        /// </summary>
        public int DelayMicroSeconds { get; private set; }
        public OmnicApp Omnic { get; private set; }

        public RamanAccessoryConnectionType ConnectionType
        {
            get
            {
                // Both front-slot values must match; any other combination, or no bucket yet,
                // reports NotConnected.
                if (Bucket != null &&
                    Bucket[SmartSwapFrontId].GetInt() == 13 && //Multi-Use Optics 
                    Bucket[SmartSwapFrontSubId].GetInt() == 1) //Raman
                {
                    return RamanAccessoryConnectionType.MultiUseOpticsRaman;
                }

                return RamanAccessoryConnectionType.NotConnected;
            }
        }

        /// <summary>
        /// Only hooks the motor event; ConnectionType stays NotConnected until StartRefresh has
        /// created the bucket.
        /// </summary>
        public RamanAccessory(ArInstrument instrument)
        {
            Instrument = instrument;
            _alreadyDisposed = false;

         
            Instrument.MotorControl.MotorCommandSent += MotorControl_MotorCommandSent;
        }

        private void ConnectionTypeChanged(object sender, SuperValueChangedEventArgs e)
        {
            // StatusChanged is raised before the display scalar is updated.
            StatusChanged?.Invoke(this, EventArgs.Empty);
            UpdateStatus();
        }

        private void UpdateStatus()
        {
            var connectionType = ConnectionType;

            // The display scalar is written only while connected, so a disconnect leaves it at its
            // previous value.
            if(connectionType != RamanAccessoryConnectionType.NotConnected)
            {
                Bucket[RamanAccessoryConnectionTypeDisplayId].SetValue((int) connectionType);
            }
        }

        /// <summary>
        /// Fires on every motor command; the RamanSet check in StartRamanExperiment limits this to
        /// one launch per arming.
        /// </summary>
        private void MotorControl_MotorCommandSent(object sender, EventArgs e)
        {
            StartRamanExperiment();
        }

        private object lockObj = new object();

        public void SetSettings(int eventSynchronize, double delayTime)
        {
            // With no omvrm32 process the method notifies and returns without changing any setting
            // or arming.
            if (Process.GetProcessesByName("omvrm32").Length == 0)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, (int)AppNotifyCodes.RamanAccessoryOmvDoesNotExist, Resources.RamanAccessoryOMNICSoftwareIsNotRunning);
                return;
            }

            // Only the value 1 selects synchronized; any other value selects the POLLING command.
            IsSynchronized = eventSynchronize == 1;
            DelayMicroSeconds = (int) (delayTime*1000);

            RamanSet = true;

            // The COM object is created on the first successful call and reused afterwards until
            // Dispose releases it.
            if (Omnic == null)
            {
                Type omnicAppType = Marshal.GetTypeFromCLSID(new Guid("65AFE3C1-CB16-11D1-984A-00A024CDE0B2"));
                Omnic = (OmnicApp)Activator.CreateInstance(omnicAppType);
            }
        }

        public void StartRamanExperiment()
        {
            if (RamanSet)
            {
                if (DeviceAvailable)
                {
                    // Cleared before the thread starts, so further motor commands in the same run
                    // do not start a second thread.
                    RamanSet = false;
                    new Thread(() =>
                    {
                        // The run state is checked after the delay, so a run that ended during the
                        // wait sends no command.
                        Thread.Sleep(DelayMicroSeconds);

                        if (Instrument.RunState == InstrumentGeneral.RunState.Running)
                        {
                            if (Omnic != null)
                            {
                                var lockTaken = false;

                                try
                                {
                                    // lockObj stops two threads from calling ExecuteCommand at
                                    // once; if it is not free within the timeout, a notification
                                    // is raised and the command is skipped.
                                    Monitor.TryEnter(lockObj, startCollectseriesTimeOut, ref lockTaken);

                                    if (lockTaken)
                                    {
                                        var command = IsSynchronized ? CollectSeriesSync : CollectSeriesUnsync;
                                        Omnic.ExecuteCommand(ref command);
                                    }
                                    else
                                    {
                                        MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, (int)AppNotifyCodes.StartCollectRamanSeriesFailed1, Resources.StartCollectRamanSeriesFailed1);
                                    }
                                }
                                catch (COMException)
                                {
                                    // COM failures are reported with a dialog; any other exception
                                    // gets a notification with empty text and no dialog.
                                    MainAppNotify.NotifyDialog(NotificationLevel.Debug, (int)AppNotifyCodes.StartCollectRamanSeriesFailed1, Resources.StartCollectRamanSeriesFailed2);
                                }
                                catch
                                {
                                    MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, (int)AppNotifyCodes.StartCollectRamanSeriesFailed1, "");
                                }
                                finally
                                {
                                    // Exit is called only when TryEnter actually took the lock,
                                    // since exiting an unheld monitor throws.
                                    if (lockTaken) Monitor.Exit(lockObj);
                                }
                         
                            }
                        }
                    }).Start();
                }
            }
        }
        
        private void OnStatusChanged()
        {
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// Unhooks the motor command and bucket handlers and releases the OMNIC COM object. Calls after the first do nothing.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
            {
                return;
            }

            if (Instrument != null)
            {
                Instrument.MotorControl.MotorCommandSent -= MotorControl_MotorCommandSent;
            }

            if (Bucket != null)
            {
                // Detaches the same two handlers StartRefresh attached, using the bucket's ids.
                Bucket[SmartSwapFrontId].SuperValueChanged -= ConnectionTypeChanged;
                Bucket[SmartSwapFrontSubId].SuperValueChanged -= ConnectionTypeChanged;
            }

            if (Omnic != null)
            {
                // Setting Omnic to null after the release keeps later checks from using the
                // released object.
                Marshal.ReleaseComObject(Omnic);
                Omnic = null;
            }

            _alreadyDisposed = true;
        }

        #region ARACcessory Members

        public string Name { get { return Resources.RamanAccessoryName; } }
        public string SerialNumber { get { return String.Empty; } }
        /// <summary>
        /// Recomputed from the bucket on every read; Enabled and DeviceAvailable both follow this
        /// value.
        /// </summary>
        public ArAccessoryState Status { get { return ConnectionType == RamanAccessoryConnectionType.NotConnected ? ArAccessoryState.Disabled : ArAccessoryState.Enabled; } }
        public string StatusText { get { return ArAccessories.FormatValue(ARVariableConstants.AccessoryState, (int)Status); } }
        public ArAccessoryType AccessoryType { get { return ArAccessoryType.Raman; } }
        public bool Enabled { get { return ArAccessoryState.Enabled == Status; } }
        /// <summary>
        /// Returns a new empty collection on each call, since this accessory has no limits.
        /// </summary>
        public ReadOnlyCollection<Guid> LimitsIds { get { return new ReadOnlyCollection<Guid>(new List<Guid>()); } }
        public bool DeviceAvailable { get { return Status == ArAccessoryState.Enabled; } }
        public DeviceProvider DeviceProvider => DeviceProvider.None;


        public event EventHandler StatusChanged;

        public bool AllowMultipleSteps(ProcedureType procedureType, int rampType, out String message, out ushort notificationCode)
        {
            message = String.Empty;
            notificationCode = 0;

            // A step is refused only when it is ambient with the Raman ramp type; every other step
            // is allowed.
            if (StepNeedsAccessory(procedureType, rampType))
            {
                message = Resources.RamanOnlySingleConditioningStep;
                notificationCode = (int)AppNotifyCodes.RamanAccessoryOnlySingle;
                return false;
            }

            return true;
        }

        public ActualCommsError BeforeEndRun(IResultsFile resultsFile, ArInstrumentRunTrail runTrail)
        {
            return ActualCommsError.NoError;
        }

        public bool CanPerformStep(IProcedure step, ArInstrument instrument, out String message, out ushort notificationCode)
        {
            var allowStep = true;

            message = String.Empty;
            notificationCode = 0;

            return allowStep;
        }

        public void EndBackgroundThread()
        {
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

        public double GetLimit(Guid id, LimitCheck type)
        {
            return double.NaN;
        }

        public LimitsRecord.LimitsFlags GetLimitType(Guid id)
        {
            return LimitsRecord.LimitsFlags.None;
        }

        public bool Matches(IArAccessory accessoryToMatch)
        {
            return false;
        }

        public ActualCommsError OnEndRun(ArInstrumentRunTrail runTrail)
        {
            var commsError = ActualCommsError.NoError;

            // Disarms so that an arming left over from this run cannot fire on the first motor
            // command of the next run.
            RamanSet = false;

            return commsError;
        }

        public bool StepNeedsAccessory(ProcedureType procedureType, int rampType)
        {
            // Both conditions are required; an ambient step with another ramp type does not need
            // the accessory.
            return (procedureType == ProcedureType.AMBIENT && rampType == (int)CalroVex.CommonComponents.InstrumentAR.Conditioning.RampTypeId.Raman);
        }

        public void StoreOptions(ScalarBucket scalarBucket)
        {
        }

        public void StoreValuesIfRequired(ResultsMatrix results, int pointIndex, double elapsedTime, DateTime stepStartTime, ArInstrumentRunTrail runTrail, IArBlockData dataRecord, bool doConvertInstrumentValues = true)
        {
        }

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
            // Order matters: the ids are added and the handlers hooked before the refresh is
            // registered and forced, so forced values reach handlers already in place.
            Bucket = instrument.ControlScalars.AddBucket(RamanBucketId);

            Bucket.Add(SmartSwapFrontId);
            Bucket.Add(SmartSwapFrontSubId);

            Bucket[SmartSwapFrontId].SuperValueChanged += ConnectionTypeChanged;
            Bucket[SmartSwapFrontSubId].SuperValueChanged += ConnectionTypeChanged;
            // Sets the display scalar from the current bucket values before any refresh arrives.
            UpdateStatus();

            instrument.AddBackgroundRefresh(new List<RefreshValueDefinition> { RamanAccessoryStatusDefinition }, Bucket);
            instrument.ForceBackgroundRefresh();
        }

        public void DisableOptionalBackgroundRefresh(ArInstrument instrument)
        {
            // Uses the bucket stored by StartRefresh, so it needs StartRefresh to have run first.
            instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { RamanAccessoryStatusDefinition }, Bucket);
        }



        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) does all the cleanup; SuppressFinalize keeps the finalizer queue from
            // holding this object.
            GC.SuppressFinalize(this);
        }

        #endregion


    }
}
