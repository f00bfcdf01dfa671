/*
 * Keeps the instrument's identity, firmware and accessory status values as scalars in one
 * dedicated bucket, polls some of them in the background, and turns changes in that bucket into
 * typed events. The constructor registers with the request center. Initialize creates the scalars
 * and subscribes to bucket changes. InitializeRefresh then adds the background polls, and it reads
 * the Ignore flags only at that moment. Bucket changes are moved onto the UI thread and sent to a
 * handler chosen by scalar id. HandleRequest copies OSP accessory and auto-trimmer states from
 * DHRInstrument status requests into the same bucket.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.AutoTrimmer;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public class ArRequiredControl : ArControlBase, IArRequiredControl, RequestCenter.IRequestHandler
    {
        /// <summary>
        /// Signature used to post OnScalarsChanged to the UI thread through BeginInvokeForUI.
        /// </summary>
        private delegate void ScalarsChangedDelegate(object sender, MultipleEventArgs e);

        public event EventHandler<OvenStateEventArgs> OvenStateChanged;
        public event EventHandler<SmartSwapSerialNumberEventArgs> SmartSwapSerialNumberChanged;
        public event EventHandler<UvTypeEventArgs> UvTypeChanged;
        public event EventHandler<InstrumentButtonEventArgs> InstrumentButtonPressed;

        public static readonly Guid FirmwareVersionId = ARScalarIds.ARFirmwareVersion;
        public static readonly Guid FirmwareInstrumentTypeId = ARScalarIds.ARFirmwareInstrumentType;
        public static readonly Guid SmartSwapSerialNumberId = ARScalarIds.SmartSwapSerialNumber;

        /// <summary>
        /// Id of the bucket handed to the base constructor; every scalar read or written by this
        /// class lives in it.
        /// </summary>
        private static readonly Guid RequiredBucketGuid = new Guid("3854679B-9DED-4fc7-9118-7E9DD840A209");
        private static readonly Guid InstrumentNameId = ScalarIds.InstrumentName;
        private static readonly Guid InstrumentLocationId = ScalarIds.InstrumentLocation;
        private static readonly Guid InstrumentSerialNumberId = ScalarIds.InstrumentSerialNumber;
        private static readonly Guid OvenCameraAvailableId = ARScalarIds.ETCCameraAvailable;
        private static readonly Guid OvenStatusId = ARScalarIds.AROvenState;
        private static readonly Guid StartButtonTimeId = ARScalarIds.ARStartButtonTime;
        private static readonly Guid UvTypeId = ARScalarIds.ARUVType;
        private static readonly Guid RS232AccessoryId = ARScalarIds.ARRS232Accessory;
        public static readonly Guid OspAccessoryStatusId = ARScalarIds.OspAccessoryStatus;
        public static readonly Guid AutoTrimmerCommandStateId = RheologyGeneral.RheologyScalarIds.AutoTrimmerCommandState;
        public static readonly Guid AutoTrimmerOperatingStateId = RheologyGeneral.RheologyScalarIds.AutoTrimmerOperatingState;

        /// <summary>
        /// Definitions for the background polls added by InitializeRefresh. Each sets
        /// IsOptionalValue, and each pairs a command string with the scalar its reply updates.
        /// </summary>
        private static readonly RefreshValueDefinition SmartSwapSerialNumberValueDefinition = new RefreshValueDefinition("SMARTIINO", SmartSwapSerialNumberId, 1.0, false) { IsOptionalValue = true };
        private static readonly RefreshValueDefinition OvenCameraAvailableValueDefinition = new RefreshValueDefinition("ETCCAM", OvenCameraAvailableId, 1.0, false) { IsOptionalValue = true };
        private static readonly RefreshValueDefinition OvenStatusValueDefinition = new RefreshValueDefinition("OVENSTAT", OvenStatusId, 1.0, false) { IsOptionalValue = true };
        private static readonly RefreshValueDefinition StartButtonTimeValueDefinition = new RefreshValueDefinition("SB", StartButtonTimeId, 1.0, false) { IsOptionalValue = true };
        private static readonly RefreshValueDefinition UvTypeValueDefinition = new RefreshValueDefinition("UVTYPE", UvTypeId, 1.0, false) { IsOptionalValue = true };


        /// <summary>
        /// Polled in every case by InitializeRefresh, with no support or ignore check.
        /// </summary>
        private static readonly RefreshValueDefinition RS232AccessoryValueDefinition = new RefreshValueDefinition("UNIRD 655361", RS232AccessoryId, 1.0, false) { IsOptionalValue = true };


        /// <summary>
        /// Oven state from before the latest change, passed to the gap control together with the
        /// new state. It starts at NotFitted, so the first reported change is treated as a change
        /// from NotFitted.
        /// </summary>
        private OvenState _lastOvenState = OvenState.NotFitted;

        public string InstrumentName { get => GetString(InstrumentNameId); set => SetValue(InstrumentNameId, value); }
        public string InstrumentLocation { get => GetString(InstrumentLocationId); set => SetValue(InstrumentLocationId, value); }
        public string InstrumentSerialNumber { get => GetString(InstrumentSerialNumberId); set => SetValue(InstrumentSerialNumberId, value); }
        /// <summary>
        /// True only when the scalar holds exactly 1; any other value reads as not connected.
        /// </summary>
        public bool OvenCameraConnected => GetInt(OvenCameraAvailableId) == 1;
        /// <summary>
        /// The value is stored as a double, and the cast truncates any fractional part.
        /// </summary>
        public long SmartSwapSerialNumber => (long)GetDouble(SmartSwapSerialNumberId);
        /// <summary>
        /// Set by OnStartButtonChanged to the UTC time of the press, back-dated by the elapsed time
        /// the instrument reports. ClearStartButtonPressed resets it to DateTime.MinValue.
        /// </summary>
        public DateTime TimeStartButtonPressed { get; private set; }
        public OvenState OvenStatus => (OvenState)GetInt(OvenStatusId);
        /// <summary>
        /// A UV type of -1 or lower means no UV unit; UvTypeConnected casts the same stored value.
        /// </summary>
        public bool UvConnected => GetInt(UvTypeId) > -1;
        public UvType UvTypeConnected => (UvType)GetInt(UvTypeId);
        public RS232Accessories RS232Accessory => (RS232Accessories)GetInt(RS232AccessoryId);
        public OspAccessoryStatus OspAccessoryStatus => (OspAccessoryStatus)GetInt(OspAccessoryStatusId);
        public AutoTrimmer.AutoTrimmer.CommandState AutoTrimmerCommandState => (AutoTrimmer.AutoTrimmer.CommandState)GetInt(AutoTrimmerCommandStateId);
        public AutoTrimmer.AutoTrimmer.OperatingState AutoTrimmerOperatingState => (AutoTrimmer.AutoTrimmer.OperatingState)GetInt(AutoTrimmerOperatingStateId);
        public bool CanAutoTrim => AutoTrimmer.AutoTrimmer.CanAutoTrim(Instrument);
        /// <summary>
        /// The private setter is used only by ReadFirmwareVersion, after a successful FWID reply.
        /// </summary>
        public string FirmwareInstrumentType
        {
            get => GetString(FirmwareInstrumentTypeId);
            private set => SetValue(FirmwareInstrumentTypeId, value);
        }

        public int FirmwareVersion
        {
            get => GetInt(FirmwareVersionId);
            private set => SetValue(FirmwareVersionId, value);
        }

        /// <summary>
        /// These three flags are read only inside InitializeRefresh, so they must be set before
        /// that call to affect which polls are added.
        /// </summary>
        public bool IgnoreStartButton { get; set; }
        public bool IgnoreSmartSwapMonitor { get; set; }
        public bool IgnoreOvenCameraMonitor { get; set; }

        /// <summary>
        /// Treated as milliseconds by OnStartButtonChanged.
        /// </summary>
        private int StartButtonTimeSince => GetInt(StartButtonTimeId);

        public ArRequiredControl(ArInstrument instrument)
         : base(instrument, RequiredBucketGuid)
        {
            // Registration lets HandleRequest receive the request center's requests.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
        }

        public void ClearStartButtonPressed()
        {
            // DateTime.MinValue marks that no press is pending.
            TimeStartButtonPressed = DateTime.MinValue;
        }

        /// <summary>
        /// The scalars are created before the change handler is attached. The placeholder name and
        /// serial number written afterwards pass through OnScalarsChanged without effect, because
        /// it reacts only to the oven, SmartSwap, UV and start-button ids.
        /// </summary>
        public void Initialize()
        {
            initScalars();
            Bucket.Events.OnChanged += ScalarsChanged;
            InstrumentName = Instrument.IsDhrInstrument ? Properties.Resources.DHRUnknownInstrumentName : Properties.Resources.UnknownInstrumentName;
            InstrumentSerialNumber = Properties.Resources.UnknownSerialNumber;
        }

        /// <summary>
        /// Oven status, UV type and RS232 accessory are always polled. The oven camera, SmartSwap
        /// and start-button polls are added only when the matching Ignore flag is false and the
        /// instrument reports support for that feature.
        /// </summary>
        public void InitializeRefresh()
        {
            if (!IgnoreOvenCameraMonitor && Instrument.SupportsOvenCamera)
            {
                AddBackgroundRefresh(OvenCameraAvailableValueDefinition);
            }
            AddBackgroundRefresh(OvenStatusValueDefinition);
            if (!IgnoreSmartSwapMonitor && Instrument.SupportsGeometrySmartSwap)
            {
                AddBackgroundRefresh(SmartSwapSerialNumberValueDefinition);
            }
            if (!IgnoreStartButton && Instrument.SupportsInstrumentStartButton)
            {
                AddBackgroundRefresh(StartButtonTimeValueDefinition);
            }
            AddBackgroundRefresh(UvTypeValueDefinition);
            AddBackgroundRefresh(RS232AccessoryValueDefinition);
        }

        /// <summary>
        /// Reads CNFVER, PRMVER, DONGLE and then FWID, in that order. The first error stops the
        /// chain and is returned, so no later read runs after a failure.
        /// </summary>
        public ActualCommsError ReadFirmwareOptions(CommsRequestFlags flags)
        { 
            ActualCommsError commsError = ReadOption("CNFVER", Bucket, ARScalarIds.FirmwareConfigurationVersion, flags);
            if (commsError.IsNoError)
            {
                commsError = ReadOption("PRMVER", Bucket, ARScalarIds.FirmwareParameterVersion, flags);
            }
            if (commsError.IsNoError)
            {
                commsError = ReadOption("DONGLE", Bucket, ARScalarIds.FirmwarePCBNumber, flags);
            }
            if (commsError.IsNoError)
            {
                commsError = ReadFirmwareVersion(flags);
            }
            return commsError;
        }
        

        /// <summary>
        /// Sends the name and then the location, each only when the pool value differs ordinally
        /// from the current value and is not empty, so an empty entry never clears either one. Each
        /// successful send posts a notification. A failed name send skips the location. If anything
        /// changed, the name is read back from the instrument. Example: the name is unchanged and
        /// the location "Lab 2" is new, so only SETLOCATION is sent, followed by
        /// ReadInstrumentName.
        /// </summary>
        public ActualCommsError SendInformationOptions(ScalarPool scalarPool)
        {
            ActualCommsError commsError = ActualCommsError.NoError;
            bool changed = false;
            string newText = scalarPool[InstrumentNameId].GetString();
            if (string.CompareOrdinal(newText, InstrumentName) != 0 && newText.Length > 0)
            {
                commsError = SendNewText("SETNAME", newText, Properties.Resources.FailedToSetInstrumentName);
                if (commsError.IsNoError)
                {
                    changed = true;
                    CalroVex.Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information, 32018, string.Format(CultureInfo.CurrentCulture, Properties.Resources.InstrumentNameChanged, newText), null, false);
                }
            }
            if (commsError.IsNoError)
            {
                newText = scalarPool[InstrumentLocationId].GetString();
                if (string.CompareOrdinal(newText, InstrumentLocation) != 0 && newText.Length > 0)
                {
                    commsError = SendNewText("SETLOCATION", newText, Properties.Resources.FailedToSetInstrumentLocation);
                    if (commsError.IsNoError)
                    {
                        changed = true;
                        CalroVex.Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information, 32019, string.Format(CultureInfo.CurrentCulture, Properties.Resources.InstrumentLocationChanged, newText), null, false);
                    }
                }
            }
            if (commsError.IsNoError)
            {
                if (changed)
                {
                    commsError = Instrument.ReadInstrumentName(CommsRequestFlags.None);
                }
            }
            return commsError;
        }
        public void SetLaser(int value)
        {
            // Only 0 and 1 are accepted. A value of 1 sends "Laser 1" and does not wait for the
            // command to complete.
            CheckParameter.ForOutOfRange(value, 0, 1);
            string command = "Laser " + value.ToString(CultureInfo.InvariantCulture);
            SendCommand(command, Properties.Resources.SetLaserTitle, WaitForCompletion.No);
        }
        /// <summary>
        /// The bucket may raise changes on any thread. BeginInvokeForUI queues the work without
        /// waiting, so the events below are raised on the UI thread.
        /// </summary>
        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new ScalarsChangedDelegate(OnScalarsChanged), new object[] { sender, e });
            }
            else
            {
                OnScalarsChanged(sender, e);
            }
        }

        /// <summary>
        /// Acts only when the sender is a ScalarBucket. It looks at each entry in the batch, so one
        /// batch can raise several events, and it ignores ids it does not handle.
        /// </summary>
        private void OnScalarsChanged(object sender, MultipleEventArgs e)
        {
            if (sender is ScalarBucket bucket)
            {
                for (int i = 0; i < e.Count; i++)
                {
                    if (e[i] is ScalarChangedInBucketEventArgs scalarArgs)
                    {
                        if (scalarArgs.Id == OvenStatusId)
                        {
                            OnOvenStateChanged();
                        }
                        else if (scalarArgs.Id == SmartSwapSerialNumberId)
                        {
                            OnSmartSwapSerialNumberChanged();
                        }
                        else if (scalarArgs.Id == UvTypeId)
                        {
                            OnUvTypeChanged();
                        }
                        else if (scalarArgs.Id == StartButtonTimeId)
                        {
                            OnStartButtonChanged();
                        }
                    }
                }
            }
        }

        private void OnOvenStateChanged()
        {
            if (Instrument.GapControl is ArGapControl arGapControl)
            {
                // The gap control is told first and receives both the previous and the new state,
                // so _lastOvenState must be updated only after this call.
                arGapControl.OnOvenStateChanged(_lastOvenState, OvenStatus);
            }
            OvenStateChanged?.Invoke(this, new OvenStateEventArgs(OvenStatus));
            _lastOvenState = OvenStatus;
        }
        /// <summary>
        /// Subscribers get the new serial number. The instrument's geometry flags are then marked
        /// as changed and the three calibration flags are cleared. All of this happens inside the
        /// null check, so the flags change only while some handler is attached.
        /// </summary>
        private void OnSmartSwapSerialNumberChanged()
        {
            var handler = SmartSwapSerialNumberChanged;
            if (handler != null)
            {
                handler(this, new SmartSwapSerialNumberEventArgs(SmartSwapSerialNumber));
                Instrument.SetGeometryChangedFlag(true);
                Instrument.SetGeometryInertiaCalibrationPerformedFlag(false);
                Instrument.SetGeometryRotationalMappingCalibrationPerformedFlag(false);
                Instrument.SetGeometryFrictionCalibrationPerformedFlag(false);
            }
        }
        private void OnUvTypeChanged()
        {
            UvTypeChanged?.Invoke(this, new UvTypeEventArgs(UvTypeConnected));
        }

        /// <summary>
        /// The press is accepted only when the elapsed value is between 0 and 5000 inclusive. For
        /// example, 1200 sets the press time to UtcNow minus 1.2 seconds and raises a Start button
        /// event. A negative value or one above 5000 changes nothing.
        /// </summary>
        private void OnStartButtonChanged()
        {
            int elapsed = StartButtonTimeSince;
            if (elapsed >= 0 && elapsed <= 5000)
            {
                TimeStartButtonPressed = DateTime.UtcNow.AddMilliseconds(-elapsed);
                InstrumentButtonPressed?.Invoke(this, new InstrumentButtonEventArgs(InstrumentButtonType.Start));
            }
        }

        private ActualCommsError ReadOption(string command, ScalarBucket localScalarBucket, Guid scalarId, CommsRequestFlags flags)
        {
            // The request is given the target bucket and scalar id, so its reply is stored under
            // that id.
            var request = new ScalarCommsRequest(command, flags, Instrument, scalarId, localScalarBucket);
            return request.Request();
        }

        /// <summary>
        /// The FWID reply is split on commas; the first field becomes the instrument type and the
        /// second the version. For example, "ABC,305" stores type "ABC" and version 305. With fewer
        /// than two fields, or a second field that is not an integer, nothing is stored, yet the
        /// comms result is still returned.
        /// </summary>
        private ActualCommsError ReadFirmwareVersion(CommsRequestFlags flags)
        {
            var request = new CommsRequest("FWID", flags, Instrument);
            ActualCommsError error = request.Request();
            if (error.IsNoError)
            {
                string[] values = request.GetReply(0).Split(',');
                if (values.Length >= 2)
                {
                    if (int.TryParse(values[1], out int firmwareVersion))
                    {
                        FirmwareVersion = firmwareVersion;
                        FirmwareInstrumentType = values[0];
                    }
                }
            }
            return error;
        }

        /// <summary>
        /// Sends the command, a space and the text. A reply value of 1 is turned into a
        /// FailedParameterChange error carrying the formatted message; any other value counts as
        /// success.
        /// </summary>
        private ActualCommsError SendNewText(string command, string newText, string errorMessage)
        {
            var request = new CommsValueRequest(command + " " + newText, CommsRequestFlags.None, Instrument);
            ActualCommsError commsError;
            commsError = request.Request();
            if (commsError.IsNoError)
            {
                if (request.IntValue == 1)
                {
                    commsError = new ActualCommsError(ArCommsErrorCode.FailedParameterChange, string.Format(CultureInfo.CurrentCulture, errorMessage, newText), command);
                }
            }
            return commsError;
        }

        /// <summary>
        /// Acts only on InstStatus requests from DHRInstrument. Each of the three states is written
        /// only when it differs from the stored value, and only an OSP change signals an option
        /// change. The method returns false for every request.
        /// </summary>
        public bool HandleRequest(RequestCenter.IRequest request)
        {
            if (request.Facility == "DHRInstrument" && request.Command == "InstStatus")
            {
                // InfoEx must be a Dictionary<string, object> holding boxed ints under these keys.
                // A missing key throws KeyNotFoundException, and any other type throws
                // InvalidCastException.
                int temp = (int) ((Dictionary<string, object>) request.InfoEx)["OSPAccessoryStatus"];
                if (GetInt(OspAccessoryStatusId) != temp)
                {
                    SetValue(OspAccessoryStatusId, temp);
                    Instrument.SignalOptionChangeInUIThread();
                }

                int temp2 = (int) ((Dictionary<string, object>) request.InfoEx)["AutoTrimmerCommandState"];
                if (GetInt(AutoTrimmerCommandStateId) != temp2)
                {
                    SetValue(AutoTrimmerCommandStateId, temp2);
                }
                
                int temp3 = (int) ((Dictionary<string, object>) request.InfoEx)["AutoTrimmerOperatingState"];
                if (GetInt(AutoTrimmerOperatingStateId) != temp3)
                {
                    SetValue(AutoTrimmerOperatingStateId, temp3);
                }
            }

            return false;
        }
    }
}
