/*
 * Drives the instrument's head gap and normal-force control over the comms link and mirrors the
 * results in a scalar bucket shared with the rest of the application. Commands arrive through
 * DoCommand or the public Send and Read methods; moves that may block run on short-lived threads
 * and pass results back through SendGapParameters, while background refresh definitions keep gap,
 * set gap, normal force and gap-monitor mode current. Bucket changes are queued by ScalarsChanged
 * and drained by one long-lived background thread, which copies firmware values into the set-value
 * scalars, forwards them to the procedure handler and derives the head moving state and GapChanged
 * events. Gaps are held in metres here, sent and read in microns, and shifted by GapOffset, which
 * StoreGapOffset must refresh whenever the geometry changes. Oven state limits upward moves unless
 * no oven is fitted or its doors are fully open.
 */
namespace CalroVex.CommonComponents.InstrumentAR {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Geometries;
    using Properties;
    using TemperatureSystems;
    using Common.PublicInterfaces.Utils.Enums;
    using ResultsHandler.InstrumentGeneral;
    using General;
    using InstrumentARComms;
    using Interfaces;
    using RheologyGeneral;
    using RheologyGeneral.Geometries;
    using Utils;

    /// <summary>
    /// Bucket access and command sending come from ArControlBase; the scalar-change thread started
    /// in the constructor only ends once StopRefresh or Dispose sets the stop event.
    /// </summary>
    public class ArGapControl : ArControlBase, IArGapControl, Interfaces.IArGapControlBackground {
        /// <summary>
        /// Compared in metres: CanMoveHeadUp checks either the measured gap or the requested target
        /// gap against it.
        /// </summary>
        public const double MaxGapForOven = 0.025; // Gap must be at 25.0mm or less if the oven is fitted and its doors are not fully open.

        private static readonly Guid GapBucketId = new Guid(0xD6B40073, 0x013E, 0x4076, 0xAE, 0xF4, 0x18, 0x61,
                                                            0xE0, 0x25, 0xA3, 0x56);

        /// <summary>
        /// Registered by initScalars only when the instrument has a normal force transducer.
        /// </summary>
        private static readonly RefreshValueDefinition LocalCurrentNormalForceDefinition =
            new RefreshValueDefinition("READ NF", ARScalarIds.NormalForce) { IsOptionalValue = true };

        private static readonly RefreshValueDefinition LocalGapMonitorModeValueDefinition =
            new RefreshValueDefinition("GAPMONMODE", ARScalarIds.GapMonitorMode, 1.0, true);

        private static readonly RefreshValueDefinition SampleCompressionModeValueDefinition =
            new RefreshValueDefinition("CNFRD 4", ARScalarIds.SampleCompressionMode, 1.0, false) { IsOptionalValue = true };

        /// <summary>
        /// The 1/1,000,000 factor turns the firmware's micron reading into metres; its Offset is
        /// overwritten by StoreGapOffset, and because the field is static that offset is shared by
        /// every instance.
        /// </summary>
        private static RefreshValueDefinition _localCurrentGapValueDefinition = new RefreshValueDefinition(
            "READ GAP", RheologyScalarIds.ControlGap, 1.0 / 1000000.0, 0.0, true, 1);

        /// <summary>
        /// Commanded gap, scaled from microns to metres and offset like the current gap; its values
        /// land in ControlCommandedGap, which CopySetPoint mirrors into ControlSetGap.
        /// </summary>
        private static RefreshValueDefinition _localSetGapValueDefinition = new RefreshValueDefinition("READ SETGAP",
                                                                                                       RheologyScalarIds
                                                                                                           .ControlCommandedGap,
                                                                                                       1.0 / 1000000.0,
                                                                                                       false) {
                                                                                                                  IsOptionalValue
                                                                                                                      = true
                                                                                                              };

        /// <summary>
        /// One LASTCONTROLNF reply fills these five scalars in order; the two gap-change limits use
        /// the micron-to-metre factor while force, tolerance and option keep factor 1. Changes to
        /// them trigger CopyNormalForceSetValues.
        /// </summary>
        private static RefreshValueDefinition
            _localLastNormalForceDefinition = new RefreshValueDefinition("LASTCONTROLNF",
                                                                         new[] {
                                                                                   ARScalarIds.ControlNormalForce,
                                                                                   ARScalarIds.ControlNormalForceTolerance,
                                                                                   ARScalarIds
                                                                                       .ControlNormalForceGapChangeLimitDown,
                                                                                   ARScalarIds
                                                                                       .ControlNormalForceGapChangeLimitUp,
                                                                                   ARScalarIds.ControlNormalForceOption
                                                                               },
                                                                         new[] { 1.0, 1.0, 1.0 / 1000000.0, 1.0 / 1000000.0, 1.0 }, true, 6);

        /// <summary>
        /// Last command passed to DoCommand; OnSendCompleted reads it to decide whether to refresh
        /// the normal force settings.
        /// </summary>
        private GapControlCommand _currentCommand;
        /// <summary>
        /// Queued manual Up or Down request, kept so StopHeadRequest can remove it from the
        /// background queue; null when no manual move is queued.
        /// </summary>
        private CommsRequest _headMoveRequest;
        /// <summary>
        /// Guards ChangedScalars between the bucket event handler and the background thread, and
        /// the reads made in GetState.
        /// </summary>
        private readonly object _key = new object();

        /// <summary>
        /// Set by StopRefresh or Dispose to make ScalarsChangedMethod leave its loop.
        /// </summary>
        private readonly ManualResetEvent _stopThreadEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set by ScalarsChangedMethod as it exits so Dispose can wait up to 500 ms before closing
        /// the handles.
        /// </summary>
        private readonly ManualResetEvent _threadClosedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set when ChangedScalars gains entries and reset by OnProcessScalarChanged before it
        /// drains them.
        /// </summary>
        private readonly ManualResetEvent _scalarChangedEvent = new ManualResetEvent(false);

        /// <summary>
        ///   constructor
        /// </summary>
        public ArGapControl(ArInstrument instrument)
            : base(instrument, GapBucketGuid) {
            // Throws if the instrument is offline, before any thread or scalar is set up.
            CheckInstrumentOnline(ExceptionResources.ArGapControl_ArGapControl_gap);

            // The offset must be known before initScalars registers the gap refresh definitions
            // that carry it.
            StoreGapOffset();

            // Started before initScalars so the thread is already waiting when the first change
            // events arrive; as a background thread it does not keep the process alive.
            var backgroundThread = new Thread(ScalarsChangedMethod) { Name = "AR gap control Scalar Change", IsBackground = true };
            backgroundThread.Start();

            // Registers refresh definitions and bucket scalars, queues the first gap monitor reads
            // and subscribes to bucket changes.
            initScalars();
        }

        /// <summary>
        ///   Bucket Guid
        /// </summary>
        public static Guid GapBucketGuid {
            get {
                return GapBucketId;
            }
        }

        public static Guid GapStatusScalarId {
            get {
                // Bucket scalar holding HeadMovingState flags as an int, written by
                // SetGapMovingState.
                return RheologyScalarIds.ControlGapState;
            }
        }

        public static RefreshValueDefinition CurrentNormalForceDefinition {
            get {
                return LocalCurrentNormalForceDefinition;
            }
        }

        public static RefreshValueDefinition GapMonitorModeValueDefinition {
            get {
                return LocalGapMonitorModeValueDefinition;
            }
        }

        public static RefreshValueDefinition CurrentGapValueDefinition {
            get {
                return _localCurrentGapValueDefinition;
            }
        }

        public static RefreshValueDefinition SetGapValueDefinition {
            get {
                return _localSetGapValueDefinition;
            }
        }

        /// <summary>
        ///   Returns actual gap value.
        /// </summary>
        public GapValue ActualGap {
            get {
                // Measured gap in metres from the refreshed ControlGap scalar, with no conversion
                // data attached.
                return new GapValue(GetDouble(RheologyScalarIds.ControlGap));
            }
        }

        /// <summary>
        ///   Firmware indication that a normal force control command is active or not.
        /// </summary>
        public bool IsControllingNormalForce {
            get {
                // Reads the cached bucket value only; IsControlNormalForceActive queries the
                // instrument directly.
                return GetBool(ARScalarIds.ControlNormalForceActive);
            }
        }

        public TensionOrCompression NormalForceControlTensionOrCompression {
            get {
                // The int comes from CopyNormalForceSetValues: 0 for a negative reported force, 1
                // otherwise.
                return (TensionOrCompression)GetInt(ARScalarIds.ControlSetNormalForceTensionOrCompression);
            }
        }

        public int NormalForceControlSetInitialValue {
            get {
                // 1 when bit 0 of the firmware option word is set; MakeControlNormalForceOptions
                // treats any value above 0 as SetInitialValue.
                return GetInt(ARScalarIds.ControlSetNormalForceSetInitial);
            }
        }

        public int NormalForceControlReturnType {
            get {
                // 0 selects ReturnToWindow when the command is built; CopyNormalForceSetValues
                // writes 0 when bit 1 of the firmware option word is set.
                return GetInt(ARScalarIds.ControlSetNormalForceActionOutsideRange);
            }
        }

        public double NormalForceControlNormalForce {
            get {
                // Non-negative when filled by CopyNormalForceSetValues; the direction is kept in a
                // separate scalar.
                return GetDouble(ARScalarIds.ControlSetNormalForce);
            }
        }

        public double NormalForceControlTolerance {
            get {
                return GetDouble(ARScalarIds.ControlSetNormalForceTolerance);
            }
        }

        /// <summary>
        /// In metres; MakeControlNormalForceCommand converts it to microns when sending.
        /// </summary>
        public double NormalForceControlGapChangeLimitDown {
            get {
                return GetDouble(ARScalarIds.ControlSetNormalForceGapChangeLimitDown);
            }
        }

        /// <summary>
        /// In metres; MakeControlNormalForceCommand converts it to microns when sending.
        /// </summary>
        public double NormalForceControlGapChangeLimitUp {
            get {
                return GetDouble(ARScalarIds.ControlSetNormalForceGapChangeLimitUp);
            }
        }

        /// <summary>
        /// Previous ControlGap reading used by OnGapChanged; starts as NaN so the first reading
        /// never counts as movement.
        /// </summary>
        private double LastGapValue {
            get;
            set;
        }

        /// <summary>
        /// True for about one second after a gap abort, so gap readings in that window neither set
        /// Moving nor raise GapChanged.
        /// </summary>
        private bool IgnoreGapChanging {
            get;
            set;
        }

        /// <summary>
        /// Queue of changed scalar ids without duplicates, created lazily and accessed under _key.
        /// </summary>
        private List<Guid> ChangedScalars {
            get;
            set;
        }

        /// <summary>
        /// Event fires when a new gap value is obtained from the instrument
        /// </summary>
        public event EventHandler<GapChangedEventArgs> GapChanged;

        /// <summary>
        /// Event fires when a the gap state changes.
        /// </summary>
        public event EventHandler<GapMovingStateChangedEventArgs> GapMovingStateChanged;

        /// <summary>
        ///   Returns the last commanded gap.
        /// </summary>
        public GapValue CurrentGap {
            get {
                CheckParameter.ForNull(Instrument, null);
                GapValue gap;
                // Reads the same measured ControlGap scalar as ActualGap.
                double gapValue = GetDouble(RheologyScalarIds.ControlGap);
                // Only a NaN reading carries the current geometry's gap as GapForConversion; with
                // no geometry selected the value is wrapped as is.
                if (double.IsNaN(gapValue)) {
                    gap = Instrument.CurrentGeometry != null
                              ? new GapValue(gapValue) { GapForConversion = Instrument.CurrentGeometry.Gap }
                              : new GapValue(gapValue);
                }
                else {
                    gap = new GapValue(gapValue);
                }

                return gap;
            }
        }

        public double CurrentNormalForce {
            get {
                return GetDouble(ARScalarIds.NormalForce);
            }
        }

        public double GapOffset {
            get;
            private set;
        }

        /// <summary>
        ///   Returns true if head should allow trim gap.
        /// </summary>
        public bool AllowTrimGap {
            get {
                CheckParameter.ForNull(Instrument, null);
                // True only when the selected geometry implements IRequiresTrimGap; false with no
                // geometry.
                return Instrument.CurrentGeometry is IRequiresTrimGap;
            }
        }

        public bool AllowSetGap {
            get {
                CheckParameter.ForNull(Instrument, null);
                // Set gap is offered for any selected geometry except solid sample submersion
                // clamps.
                return Instrument.CurrentGeometry != null &&
                       !(Instrument.CurrentGeometry.Type == GeometryType.SolidSampleSubmersionClamps);//(bug 126081)
            }
        }

        /// <summary>
        /// Plain flag set by callers; GetState reports it, and nothing in this class changes it.
        /// </summary>
        public bool ZeroingGap {
            get;
            set;
        }

        /// <summary>
        ///   This method will send a command like Up, Down, or stop.
        /// </summary>
        public void DoCommand(GapControlCommand command) {
            CheckParameter.ForNull(Instrument, null);
            Instrument.Comms.ClearLastError();

            // Stored before dispatch so OnSendCompleted, which may run on a worker thread, sees
            // the command that caused it.
            _currentCommand = command;
            // Commands not listed fall through and do nothing. Gap moves, gap monitor off and
            // zeroing run on their own threads, while the trimmer cases block until their waits
            // finish.
            switch (command) {
                case GapControlCommand.ApplyNormalForce:
                    SendNormalForceControl();
                    break;
                case GapControlCommand.SetGap:
                    SendGap();
                    break;
                case GapControlCommand.Stop:
                    StopHead();
                    break;
                case GapControlCommand.GoToGeometryGap:
                    GoToGeometryGap();
                    break;
                case GapControlCommand.GoToTrimGap:
                    GoToTrimGap();
                    break;
                case GapControlCommand.RaiseHead:
                    RaiseHeadUi();
                    break;
                case GapControlCommand.Up:
                    MoveHead("U");
                    break;
                case GapControlCommand.Down:
                    MoveHead("D");
                    break;
                case GapControlCommand.StopControlNormalForce:
                    SendGapMonitorOff();
                    break;
                case GapControlCommand.ForceZeroGap:
                    ForceZeroGap();
                    break;
                case GapControlCommand.ZeroGap:
                    ZeroGap();
                    break;
                case GapControlCommand.TrimmerOff:
                    AutoTrimmer.AutoTrimmer.GoOffAndWait(Instrument, Resources.WaitTrimmerOff);
                    break;
                case GapControlCommand.TrimmerUp:
                    AutoTrimmer.AutoTrimmer.GoUpAndWait(Instrument, Resources.WaitTrimmerUp);
                    break;
                case GapControlCommand.TrimmerDown:
                    AutoTrimmer.AutoTrimmer.GoDownAndWait(Instrument, Resources.WaitTrimmerDown);
                    break;
            }
        }

        public void GoToGeometryGap(RheologyGeometry geometry) {
            // A null geometry is ignored; otherwise the move runs through the private threaded
            // SendGap, which shows its own messages.
            if (geometry != null)
            {
                SendGap(geometry.Gap);
            }
        }

        /// <summary>
        /// The offset is stored first so the set-gap read queued next and both refresh definitions
        /// use the new geometry's offset.
        /// </summary>
        public override void OnSelectedGeometryChanged() {
            StoreGapOffset();
            RequestSetGap();
            UpdateBackgroundRefreshOffset(CurrentGapValueDefinition);
            UpdateBackgroundRefreshOffset(SetGapValueDefinition);
        }

        public bool CanMoveHeadUp(OvenState ovenStatus, double requiredGap = double.NaN) {
            // No oven, or doors fully open, imposes no height limit.
            if (ovenStatus == OvenState.NotFitted || ovenStatus == OvenState.DoorsFullyOpen) {
                //no temperature says that we always have allowance.
                return true;
            }
            else {
                // Otherwise the measured gap must be valid and either it is below MaxGapForOven
                // within 1e-10 when no target is given, or the target is at most MaxGapForOven.
                // Example: with doors closed a target of 0.030 m returns false and 0.020 m returns
                // true.
                GapValue gap = ActualGap;
                return gap.IsGapValid &&
                       (double.IsNaN(requiredGap)
                            ? DoubleRange.ValueLessThan(gap.InstrumentGap, MaxGapForOven, 1e-10)
                            : DoubleRange.ValueLessThanOrEqual(requiredGap, MaxGapForOven));
            }
        }

        /// <summary>
        /// Specifies state, zeroing gap, and MoveHeadUp
        /// </summary>
        public bool GetState(out HeadMovingState headMovingState, out bool zeroingGap, out bool allowTrimGap,
                             out bool headUpAllowed, out bool headRaiseAllowed, out bool allowSetGap) {
            CheckParameter.ForNull(Instrument, null);
            bool gotState = false;
            headMovingState = HeadMovingState.None;
            zeroingGap = false;
            allowTrimGap = false;
            headUpAllowed = false;
            headRaiseAllowed = false;
            allowSetGap = false;
            bool bucketTransaction = false;

            try {
                // Takes a bucket transaction first and only then the lock, the same order
                // OnProcessScalarChanged uses; if the transaction is not granted every out value
                // stays at its default and false is returned.
                if (Bucket.StartTransaction(false, 500) > 0) {
                    bucketTransaction = true;
                    gotState = true;
                    lock (_key) {
                        headMovingState = (HeadMovingState)GetInt(GapStatusScalarId);
                        zeroingGap = ZeroingGap;
                        allowTrimGap = AllowTrimGap;
                        allowSetGap = AllowSetGap;
                        OvenState ovenStatus = Instrument.RequiredControl.OvenStatus;
                        headUpAllowed = CanMoveHeadUp(ovenStatus);
                        // Raise permission tests the backoff distance as the target gap, while
                        // headUpAllowed tests the current gap.
                        headRaiseAllowed = CanMoveHeadUp(ovenStatus, Instrument.BackoffDistance);
                    }
                }
            }
            finally {
                // EndTransaction only pairs with a transaction that was actually started.
                if (bucketTransaction) {
                    Bucket.EndTransaction();
                }
            }

            return gotState;
        }

        public void ForceUpdate(bool updateNormalForceControl = true) {
            // Passing false skips re-reading the normal force control block but still refreshes
            // mode, set gap and gap options.
            RefreshGapMonitorSettings(updateNormalForceControl);
        }

        public void ForceUpdateNormalForce(double tolerance, double gapChangeLimitDown, double gapChangeLimitUp) {
            CheckParameter.ForNull(Instrument, null);
            // Queues a read of force and flags only, then writes the supplied tolerance and limits
            // straight into the bucket instead of reading them back from the instrument.
            var comms = new NormalForceControlCommsRequest(Instrument) { Scalars = Bucket, OnlyGetForceAndFlags = true };
            Instrument.AddBackgroundCommand(comms, true);

            ((SuperValue)(Bucket[ARScalarIds.ControlNormalForceTolerance])).SetValue(tolerance);
            ((SuperValue)(Bucket[ARScalarIds.ControlNormalForceGapChangeLimitDown])).SetValue(gapChangeLimitDown);
            ((SuperValue)(Bucket[ARScalarIds.ControlNormalForceGapChangeLimitUp])).SetValue(gapChangeLimitUp);
        }

        /// <summary>
        ///   Invalidate the current gap zero to prompt a re-zero.
        /// </summary>
        public ActualCommsError InvalidateZeroPoint(CommsRequestFlags flags) {
            CheckParameter.ForNull(Instrument, null);
            // Sent with the caller's flags; the result is the raw comms error.
            return Instrument.SendCommsRequest("GAPINVAL", flags);
        }

        /// <summary>
        /// Query instrument to find out if normal force control is active.
        /// </summary>
        public CommsReply<bool> IsControlNormalForceActive(CommsRequestFlags flags) {
            CheckParameter.ForNull(Instrument, null);
            ActualCommsError commsError = ActualCommsError.NoError;
            bool isActive = false;
            // Without a transducer no command is sent and the reply is false with no error.
            if (Instrument.HasNormalForceTransducer) {
                var request = new CommsValueRequest("GAPMONMODE", flags, Instrument);
                commsError = request.Request();
                if (commsError.IsNoError) {
                    // The reported GAPMONMODE integer is interpreted by ArGapControlHelper.
                    isActive = ArGapControlHelper.IsControlNormalForceActive((GapMonitorMode)request.IntValue);
                }
            }

            return new CommsReply<bool>(isActive, commsError);
        }

        /// <summary>
        /// Send AutoTension settings.
        /// If automatic tension control is being changed then the gap monitor settings are refreshed.
        /// </summary>
        public ActualCommsError SendNormalForceControl(AutoTensionMode mode, TensionOrCompression tensionOrCompression,
                                                       double normalForce, double normalForceTolerance,
                                                       double gapChangeLimitDown, double gapChangeLimitUp,
                                                       ControlNormalForceOptions options, CommsRequestFlags flags = CommsRequestFlags.None) {
            CheckParameter.ForNull(Instrument, null);
            ActualCommsError commsError = ActualCommsError.NoError;
            // Nothing is sent and no refresh happens when no transducer is fitted.
            if (Instrument.HasNormalForceTransducer) {
                if (mode == AutoTensionMode.Disabled) {
                    // Disabled only sends GAPMONOFF when normal force control is found active.
                    commsError = SendGapMonitorOff(GapMonitorOffSetting.LeaveGapValue);
                }
                else if (mode == AutoTensionMode.SetNewForce) {
                    string command = MakeControlNormalForceCommand(tensionOrCompression, normalForce,
                                                                   normalForceTolerance, gapChangeLimitDown,
                                                                   gapChangeLimitUp, options);

                    commsError = Instrument.SendCommsRequest(command, flags);
                }

                // The refresh is queued whatever the outcome, and for modes other than Disabled
                // and SetNewForce it is the only effect.
                RefreshGapMonitorSettings();
            }

            return commsError;
        }

        /// <summary>
        /// Fetches the gap from the current instrument.
        /// </summary>
        public CommsReply<GapValue> ReadGap() {
            return ReadGap("GAP", CommsRequestFlags.Immediate);
        }

        /// <summary>
        /// Fetches the gap from the current instrument.
        /// </summary>
        public CommsReply<GapValue> ReadGap(CommsRequestFlags flags) {
            return ReadGap("GAP", flags);
        }

        /// <summary>
        /// Fetches the gap from the current instrument.
        /// </summary>
        public CommsReply<GapValue> ReadGap([Localizable(false)] string gapCommand, CommsRequestFlags flags) {
            // Starts invalid so both a comms error and an UNKNOWN reply return InvalidGap; UNKNOWN
            // keeps the comms error at NoError.
            GapValue gap = GapValue.InvalidGap;
            string command = "READ " + gapCommand;
            var request = new CommsValueRequest(command, flags, Instrument);
            ActualCommsError commsError = request.Request();
            if (commsError.IsNoError) {
                if (request.GetReply(0) != "UNKNOWN") {
                    // The reply is in microns: 1500 becomes 0.0015 m, then GapOffset is added, the
                    // inverse of MakeSendGapCommand.
                    double value = request.DoubleValue;
                    value /= 1000000;
                    value += GapOffset;
                    gap = new GapValue(value);
                }
            }

            return new CommsReply<GapValue>(gap, commsError);
        }

        /// <summary>
        /// Sends gap to the current instrument.
        /// </summary>
        public ActualCommsError SendGap(double gap, CommsRequestFlags flags = CommsRequestFlags.None) {
            CheckParameter.ForNull(Instrument, null);
            ActualCommsError commsError = ActualCommsError.NoError;
            // A NaN gap sends nothing and reports NoError.
            if (!double.IsNaN(gap)) {
                commsError = Instrument.SendCommsRequest(MakeSendGapCommand(gap), flags);
            }

            return commsError;
        }

        /// <summary>
        /// Synchronous method that tries to wait for the gap to be achieved.
        /// </summary>
        public void SendGapAndWait(ref SendGapParameters parameters) {
            // Direction is only measured when the caller left it Unknown; a failed read stops
            // everything and leaves the error in FailReason.
            parameters.FailReason = ActualCommsError.NoError;
            if (parameters.MovingUp == SendGapParameters.MovingUpState.Unknown) {
                CommsReply<GapValue> currentGap = ReadGap();
                parameters.FailReason = currentGap.CommsError;
                if (parameters.FailReason.IsNoError) {
                    // Equal gaps count as moving down, which does not need the oven check to pass.
                    parameters.MovingUp = parameters.RequiredGap > currentGap.Value.InstrumentGap
                                            ? SendGapParameters.MovingUpState.MovingUp
                                            : SendGapParameters.MovingUpState.MovingDown;
                }
            }

            if (parameters.FailReason.IsNoError) {
                // Reads the oven state; a read failure is stored in FailReason and yields false.
                bool clear = CanMoveHeadUp(ref parameters);
                // | binds tighter than &&, so this is (not moving up OR clear) AND no error:
                // downward moves go ahead regardless of the oven, upward ones need clearance.
                if ((!(parameters.MovingUp == SendGapParameters.MovingUpState.MovingUp)) | clear &&
                    parameters.FailReason.IsNoError) {
                    // GapSet is set before sending, so it is true even if SET GAP itself then
                    // fails.
                    parameters.GapSet = true;
                    parameters.FailReason = SendGap(parameters.RequiredGap, CommsRequestFlags.Immediate);

                    // Waiting is optional; its outcome replaces FailReason.
                    if (parameters.FailReason.IsNoError && parameters.WaitForGap) {
                        WaitForGap(ref parameters);
                    }
                }
                else {
                    // Also reached when the oven read failed, leaving both FailReason and
                    // CannotRaiseHead set.
                    parameters.CannotRaiseHead = true;
                }
            }
        }

        public ActualCommsError ReadGapTemperatureCompensationEnabled(CommsRequestFlags flags, out bool enabled) {
            CheckParameter.ForNull(Instrument, null);
            int value;
            ActualCommsError commsError = Instrument.ReadCnfValue(ConfigurationParameterConstant.EnableGapTempComp, flags, out value);
            // Only a value of exactly 1 counts as enabled; value is read even when the request
            // failed.
            enabled = value == 1;
            return commsError;
        }

        public ActualCommsError SendGapTemperatureCompensationEnabled(bool enabled, CommsRequestFlags flags) {
            CheckParameter.ForNull(Instrument, null);
            // Stored as configuration value 1 or 0.
            return Instrument.SendNewCnfValue(ConfigurationParameterConstant.EnableGapTempComp, enabled ? 1 : 0, flags);
        }

        public ActualCommsError SendGapTemperatureCompensationEnabled(CommsRequestFlags flags) {
            CheckParameter.ForNull(Instrument, null);
            // With no geometry selected nothing is sent, like the other compensation methods.
            if (Instrument.CurrentGeometry == null) {
                return ActualCommsError.NoError;
            }
            return SendGapTemperatureCompensationEnabled(Instrument.CurrentGeometry.GapTemperatureCompensationEnabled, flags);
        }

        public ActualCommsError ReadGapTemperatureCompensation(CommsRequestFlags flags, out double gapTemperatureCompensation) {
            CheckParameter.ForNull(Instrument, null);

            TemperatureSystem temperatureSystem;
            ActualCommsError commsError = GetActualTemperatureSystem(flags, out temperatureSystem);

            // NaN is returned when the request fails, no temperature system is active or none is
            // connected.
            gapTemperatureCompensation = double.NaN;
            if (commsError.IsNoError && temperatureSystem != default(TemperatureSystem) && temperatureSystem != TemperatureSystem.NotConnected) {
                TemperatureSystemSettings settings;
                commsError = Instrument.InstrumentOptionsInternal.ReadTemperatureCalibrationValues(temperatureSystem, out settings);
                if (commsError.IsNoError) {
                    gapTemperatureCompensation = settings.Compensation;
                }
            }

            return commsError;
        }

        public ActualCommsError SendGapTemperatureCompensation(CommsRequestFlags flags) {
            CheckParameter.ForNull(Instrument, null);
            ActualCommsError commsError = ActualCommsError.NoError;
            if (Instrument.CurrentGeometry != null) {
                // The geometry value is scaled by 1e-6 before sending, so 20 becomes 0.00002; the
                // overload below sends its argument unscaled.
                commsError = SendGapTemperatureCompensationLocal(Instrument.CurrentGeometry.GapTemperatureCompensation * 1e-06, flags);
            }

            return commsError;
        }

        public ActualCommsError SendGapTemperatureCompensation(double gapTemperatureCompensation, CommsRequestFlags flags) {
            CheckParameter.ForNull(Instrument, null);
            ActualCommsError commsError = ActualCommsError.NoError;
            // A geometry must be selected even though none of its values are used here.
            if (Instrument.CurrentGeometry != null) {
                commsError = SendGapTemperatureCompensationLocal(gapTemperatureCompensation, flags);
            }

            return commsError;
        }

        public ActualCommsError SendGapMonitorOff(GapMonitorOffSetting settings) {
            CheckParameter.ForNull(Instrument, null);
            ActualCommsError commsError = ActualCommsError.NoError;
            if (Instrument.HasNormalForceTransducer) {
                bool sendGapMonitorOff = true;
                // LeaveGapValue first asks the instrument and sends GAPMONOFF only while normal
                // force control is active; a failed query is returned and nothing is sent. Other
                // settings send unconditionally.
                if (settings == GapMonitorOffSetting.LeaveGapValue) {
                    CommsReply<bool> reply = IsControlNormalForceActive(CommsRequestFlags.None);
                    if (reply.CommsError.IsNoError) {
                        sendGapMonitorOff = reply.Value;
                    }
                    else {
                        commsError = reply.CommsError;
                    }
                }

                if (commsError.IsNoError && sendGapMonitorOff) {
                    commsError = Instrument.SendCommsRequest("GAPMONOFF", CommsRequestFlags.None);
                }

                // Refreshed whether or not the send succeeded.
                RefreshGapMonitorSettings();
            }

            return commsError;
        }

        public ActualCommsError SendSampleCompressionMode(SampleCompressionMode mode) {
            CheckParameter.ForNull(Instrument, null);
            return Instrument.InstrumentOptionsInternal.SendSampleCompressionMode(mode);
        }

        public ActualCommsError SendSampleCompressionNormalForce(double normalForce) {
            CheckParameter.ForNull(Instrument, null);
            // Sent immediately as a parameter value.
            return Instrument.SendNewPrmValue(ParameterConstant.SampleCompressionNormalForce, normalForce, CommsRequestFlags.Immediate);
        }

        public ActualCommsError ZeroGap(bool allowUserMovement, ZeroGapRaiseHeadAction raiseHeadAction) {
            CheckParameter.ForNull(Instrument, null);
            // The zero-gap activity is looked up by name; anything that is not an IZeroGapHandler
            // is treated as absent.
            IActivityHandler basicHandler = (Instrument.GetHandler("ARZeroGap"));
            IZeroGapHandler handler = basicHandler as IZeroGapHandler;
            if (handler != null) {
                // If the prompt is declined nothing runs, but the handler's FailReason is still
                // returned.
                if (handler.PromptBeforeZeroGap()) {
                    handler.AllowUserHeadMovement = allowUserMovement;
                    // The raise head action is only applied when the handler runs without a
                    // wizard.
                    if (handler.RequiresWizard == false) {
                        handler.RaiseHeadAction = raiseHeadAction;
                    }

                    // PerformOnThread here, whereas the private ZeroGapBackground calls Perform
                    // without the prompt.
                    handler.PerformOnThread();
                }

                return handler.FailReason;
            }
            else {
                return ActualCommsError.NoError;// Don't know if have a zero gap handler or not...
            }
        }

        #region wpf-needed redundant APIs

        public ActualCommsError RaiseHead(bool doWait) {
            CheckParameter.ForNull(Instrument, null);
            // Synchronous on the caller's thread, unlike the DoCommand path, and with no message
            // when the oven blocks the move.
            var parameters = new SendGapParameters(Instrument.BackoffDistance) { WaitForGap = doWait };
            SendGapAndWait(ref parameters);
            return parameters.FailReason;
        }

        public ActualCommsError GoToCurrentGeometryGap(bool doWait) {
            CheckParameter.ForNull(Instrument, null);
            var parameters = new SendGapParameters(Instrument.GeometryGap) { WaitForGap = doWait };
            SendGapAndWait(ref parameters);
            return parameters.FailReason;
        }

        public ActualCommsError GoToCurrentGeometryTrimGap(bool doWait) {
            CheckParameter.ForNull(Instrument, null);
            double gap = Instrument.GeometryGap;
            // Without trim gap support the geometry gap alone is used, whereas the DoCommand path
            // then sends nothing.
            if (AllowTrimGap) {
                gap += Instrument.TrimGap;
            }

            var parameters = new SendGapParameters(gap) { WaitForGap = doWait };
            SendGapAndWait(ref parameters);
            return parameters.FailReason;
        }
        #endregion

        public static ControlNormalForceOptions MakeControlNormalForceOptions(int setInitialValue, int returnType,
                                                                               bool isDmaMode = false,
                                                                               bool isDmaAbsoluteGapLimits = false) {
            ControlNormalForceOptions options = default(ControlNormalForceOptions);
            // Example: setInitialValue 1, returnType 0 and no DMA give SetInitialValue |
            // ReturnToWindow; returnType 1 would drop ReturnToWindow.
            if (setInitialValue > 0) {
                options |= ControlNormalForceOptions.SetInitialValue;
            }

            if (returnType == 0) {
                options |= ControlNormalForceOptions.ReturnToWindow;
            }

            if (isDmaMode) {
                options |= ControlNormalForceOptions.DmaMode;
                // Absolute limits are only added together with DMA mode.
                if (isDmaAbsoluteGapLimits) {
                    options |= ControlNormalForceOptions.DmaModeAbsoluteLimits;
                }
            }

            return options;
        }

        /// <summary>
        /// Returns true if gap has changed between two values.
        /// </summary>
        public static bool HasGapChanged(double oldGapValue, double newGapValue) {
            // Either value NaN counts as no change, so the first reading after start never marks
            // the head as moving.
            if (!double.IsNaN(oldGapValue) && !double.IsNaN(newGapValue)) {
                // Reasonably quiet.
                return Math.Abs(oldGapValue - newGapValue) > 0.000001;
            }

            return false;
        }

        public override void StopRefresh() {
            // Stops the scalar-change thread before the base stops its refreshing.
            _stopThreadEvent.Set();
            base.StopRefresh();
        }

        /// <summary>
        /// Override to set a command by value (text tag)
        /// </summary>
        public override void DoCommand(string command) {
            //check if this is a valid command
            if (!string.IsNullOrEmpty(command)) {
                GapControlCommand cmd = ArGapControlHelper.GetCommandFromTag(command);
                // Tags that map to the default command value are ignored.
                if (cmd != default(GapControlCommand)) {
                    DoCommand(cmd);
                }
            }
        }

        /// <summary>
        /// Stops head movement when the new oven state does not allow the head to move up.
        /// A gap abort is only sent when the doors have been closed and normal force control is not active.
        /// </summary>
        public void OnOvenStateChanged(OvenState oldState, OvenState newState) {
            if (!CanMoveHeadUp(newState)) {
                // A negative difference between the OvenState values is taken as a door closing;
                // leaving NotFitted also counts.
                int diff = newState - oldState;
                bool doSendGapAbort = false;
                if (diff < 0 || oldState == OvenState.NotFitted) {
                    //door has been closed
                    if (!IsControllingNormalForce) {
                        doSendGapAbort = true;
                    }
                }

                StopHeadRequest(doSendGapAbort);
            }
        }

        public void RefreshAfterWaitNormalForce() {
            // Queues a gap monitor mode read and a single normal force read into the bucket, both
            // as background commands.
            RequestGapMonitorMode();
            var comms = new ScalarCommsRequest("READ NF", CommsRequestFlags.None, Instrument, 1.0) { Scalars = Bucket, ScalarId = ARScalarIds.NormalForce };

            Instrument.AddBackgroundCommand(comms, true);
        }

        public ActualCommsError SetGapAndWait(double gap) {
            ActualCommsError commsError = ActualCommsError.NoError;
            if (!double.IsNaN(gap)) {
                // Blocks until the gap is reached or the wait ends; a message is shown only when
                // nothing failed but the oven prevented the rise.
                var parameters = new SendGapParameters(gap) { WaitForGap = true };
                SendGapAndWait(ref parameters);
                commsError = parameters.FailReason;
                if (commsError.IsNoError && parameters.CannotRaiseHead) {
                    TAMessageBox.ShowWithRequest(Resources.HeadCouldNotBeRaisedMessage, "Contoso TRIOS",
                                                 MessageBoxIcon.Asterisk);
                }
            }

            return commsError;
        }

        public ActualCommsError ReduceGapUntilNormalForceOrTimeOut(double normalForce, double timeoutTimeSeconds) {
            // Compression control with DMA absolute limits: the timeout value occupies the
            // tolerance field, the downward limit is 0 and the upward 0.15 m, sent as 150000
            // microns.
            ActualCommsError commsError =
                Instrument.SendCommsRequest(
                    MakeControlNormalForceCommand(TensionOrCompression.Compression, normalForce, timeoutTimeSeconds, 0.0,
                                                  0.15,
                                                  ControlNormalForceOptions.DmaMode | ControlNormalForceOptions.DmaModeAbsoluteLimits),
                    CommsRequestFlags.Immediate);
            // Only waits when the command was accepted.
            return commsError.IsNoError ? WaitNormalForceComplete() : commsError;
        }

        public ActualCommsError WaitNormalForceComplete() {
            ActualCommsError commsError = ActualCommsError.NoError;
            bool completed = false;
            var getAutoTensionOnOffRequest = new CommsValueRequest("GAPMONMODE", CommsRequestFlags.Immediate, Instrument);
            // Polls GAPMONMODE until it leaves NormalForcePreload or a request fails.
            while (!completed && commsError.IsNoError) {
                commsError = getAutoTensionOnOffRequest.Request();
                if (commsError.IsNoError) {
                    var mode = (GapMonitorMode)getAutoTensionOnOffRequest.IntValue;
                    completed = mode != GapMonitorMode.NormalForcePreload;
                }
            }

            return commsError;
        }

        public ActualCommsError SetNormalForceAndWait(TensionOrCompression movingDirection, double normalForce, double maxGapChangeDown, double maxGapChangeUp, double tolerance, string waitStatusText) {
            ActualCommsError commsError;
            // Goes through the instrument's GapControlBackground interface, with ReturnToWindow
            // and immediate flags.
            commsError = Instrument.GapControlBackground.SendNormalForceControl(AutoTensionMode.SetNewForce,
                                                                                   movingDirection, normalForce,
                                                                                   tolerance, maxGapChangeDown,
                                                                                   maxGapChangeUp,
                                                                                   ControlNormalForceOptions.ReturnToWindow,
                                                                                   CommsRequestFlags.Immediate);
            if (commsError.IsNoError) {
                // Waits for the measured force to come within tolerance of the target, allowing
                // the user to override.
                var wait = new CommonStep.WaitValueNormalForce(Instrument, normalForce, tolerance);
                using (
                    var waitHandler = new CommonStep.WaitValueHandler(wait, waitStatusText,
                                                                      CommonStep.AllowUserOverride.Yes, Instrument)) {
                    commsError = waitHandler.Wait();
                }
            }

            return commsError;
        }

        public ActualCommsError GetLastSetNormalForce(out double normalForce, out double tolerance, out double maxGapChangeDown, out double maxGapChangeUp, out int options) {
            // A temporary bucket keeps this read out of the shared bucket and its change events.
            using (var bucket = new ScalarBucket()) {
                var request = new NormalForceControlCommsRequest(CommsRequestFlags.Immediate, Instrument, bucket);
                ActualCommsError commsError = request.Request();
                // Values are read whatever the comms result, so they only reflect the instrument
                // when the returned error is NoError.
                normalForce = ((SuperValue)bucket[ARScalarIds.ControlNormalForce]).GetDouble();
                tolerance = ((SuperValue)bucket[ARScalarIds.ControlNormalForceTolerance]).GetDouble();
                maxGapChangeDown = ((SuperValue)bucket[ARScalarIds.ControlNormalForceGapChangeLimitDown]).GetDouble();
                maxGapChangeUp = ((SuperValue)bucket[ARScalarIds.ControlNormalForceGapChangeLimitUp]).GetDouble();
                options = ((SuperValue)bucket[ARScalarIds.ControlNormalForceSetInitial]).GetInt();

                return commsError;
            }
        }

        protected override void initScalars() {
            CheckParameter.ForNull(Instrument, null);
            base.initScalars();
            // Gap and set-gap definitions are always polled; the normal force ones only with a
            // transducer.
            AddBackgroundRefresh(CurrentGapValueDefinition);
            AddBackgroundRefresh(SetGapValueDefinition);
            if (Instrument.HasNormalForceTransducer) {
                AddBackgroundRefresh(CurrentNormalForceDefinition);
                AddBackgroundRefresh(_localLastNormalForceDefinition);
            }

            AddBackgroundRefresh(GapMonitorModeValueDefinition);
            AddBackgroundRefresh(SampleCompressionModeValueDefinition);
            if (Instrument.HasNormalForceTransducer) {
                // Adds both the firmware-reported and the set-value normal force scalars.
                AddNormalForceControlScalars();
            }

            AddBucket(GapStatusScalarId);
            // NaN means no earlier reading, which HasGapChanged treats as no change.
            LastGapValue = double.NaN;

            // Queues the first mode, normal force and set-gap reads; this does nothing if the
            // instrument is offline.
            RefreshGapMonitorSettings();

            // From here bucket change events are routed to ScalarsChanged.
            Bucket.Events.OnChanged += ScalarsChanged;
        }

        protected override void OnSendCompleted() {
            base.OnSendCompleted();
            // Only ApplyNormalForce triggers a settings refresh once the send has completed.
            switch (_currentCommand) {
                case GapControlCommand.ApplyNormalForce:
                    RefreshGapMonitorSettings();
                    break;
                default:
                    break;
            }
        }

        #region IDisposable Members

        protected override void Dispose(bool isDisposing) {
            if (isDisposing) {
                // Signals the thread and removes both idle callbacks, then waits up to 500 ms for
                // the thread to exit before closing the wait handles.
                _stopThreadEvent.Set();
                MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTickGapChange);
                MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTickAfterGapAbort);
                _threadClosedEvent.WaitOne(500);
                if (_stopThreadEvent != null) {
                    _stopThreadEvent.Close();
                }

                if (_threadClosedEvent != null) {
                    _threadClosedEvent.Close();
                }

                if (_scalarChangedEvent != null) {
                    _scalarChangedEvent.Close();
                }
            }

            base.Dispose(isDisposing);
        }

        #endregion

        private static string MakeControlNormalForceCommand(TensionOrCompression tensionOrCompression,
                                                            double normalForce, double normalForceTolerance,
                                                            double gapChangeLimitDown, double gapChangeLimitUp,
                                                            ControlNormalForceOptions options) {
            var command = new StringBuilder();
            command.Append("CONTROLNF ");
            // Tension is sent as a negative force.
            if (tensionOrCompression == TensionOrCompression.Tension) {
                normalForce = -normalForce;
            }

            CommsRequest.AppendListValueForComms(normalForce, command);
            CommsRequest.AppendListValueForComms(normalForceTolerance, command);
            // default is in metres, but for this command the value needs to be in microns
            CommsRequest.AppendListValueForComms((gapChangeLimitDown * 1000000), command);
            CommsRequest.AppendListValueForComms((gapChangeLimitUp * 1000000), command);
            CommsRequest.AppendValueForComms((int)options, command);
            return command.ToString();
        }

        private void AddNormalForceControlScalars() {
            // The Control scalars hold what the firmware reports; the ControlSet scalars hold the
            // values SendNormalForceControl builds its command from, and ControlSetGap is the
            // target used by SendGap().
            AddBucket(ARScalarIds.ControlNormalForce);
            AddBucket(ARScalarIds.ControlNormalForceActive);
            AddBucket(ARScalarIds.ControlNormalForceTolerance);
            AddBucket(ARScalarIds.ControlNormalForceGapChangeLimitDown);
            AddBucket(ARScalarIds.ControlNormalForceGapChangeLimitUp);
            AddBucket(ARScalarIds.ControlNormalForceSetInitial);
            AddBucket(ARScalarIds.ControlNormalForceActionOutsideRange);
            AddBucket(ARScalarIds.ControlNormalForceTensionOrCompression);

            AddBucket(ARScalarIds.ControlSetNormalForce);
            AddBucket(ARScalarIds.ControlSetNormalForceTolerance);
            AddBucket(ARScalarIds.ControlSetNormalForceGapChangeLimitDown);
            AddBucket(ARScalarIds.ControlSetNormalForceGapChangeLimitUp);
            AddBucket(ARScalarIds.ControlSetNormalForceTensionOrCompression);
            AddBucket(ARScalarIds.ControlSetNormalForceSetInitial);
            AddBucket(ARScalarIds.ControlSetNormalForceActionOutsideRange);
            AddBucket(ARScalarIds.ControlNormalForceOption);
            AddBucket(ARScalarIds.ControlSetGap);
        }

        private void RequestNormalForceControl() {
            CheckParameter.ForNull(Instrument, null);
            // Full read of the normal force control block into the shared bucket.
            var comms = new NormalForceControlCommsRequest(Instrument) { Scalars = Bucket };
            Instrument.AddBackgroundCommand(comms, true);
        }

        private void RequestGapMonitorMode() {
            CheckParameter.ForNull(Instrument, null);
            var comms = new GapMonitorModeCommsRequest(CommsRequestFlags.None, Instrument) { Scalars = Bucket };
            Instrument.AddBackgroundCommand(comms, true);
        }

        private void RequestSetGap() {
            CheckParameter.ForNull(Instrument, null);
            // Scaled from microns and shifted by the offset current at queue time, straight into
            // ControlSetGap.
            var comms = new ScalarCommsRequest("READ SETGAP", CommsRequestFlags.None, Instrument, 1.0 / 1000000.0) { Scalars = Bucket, ScalarId = ARScalarIds.ControlSetGap, Offset = GapOffset };
            Instrument.AddBackgroundCommand(comms, true);
        }

        private void RefreshGapMonitorSettings(bool updateNormalForceControl = true) {
            CheckParameter.ForNull(Instrument, null);
            // Offline instruments get no requests.
            if (Instrument.IsOnline) {
                RequestGapMonitorMode();
                if (Instrument.HasNormalForceTransducer && updateNormalForceControl) {
                    RequestNormalForceControl();
                }

                RequestSetGap();
                // Gap options are read without background comms, after the other requests have
                // been queued.
                Instrument.InstrumentOptionsInternal.ReadGapOptions(Bucket, UseBackgroundComms.No);
            }
        }

        /// <summary>
        /// Send normal force control command and await completion
        /// </summary>
        private void SendNormalForceControl() {
            CheckParameter.ForNull(Instrument, null);
            if (Instrument.HasNormalForceTransducer) {
                string command;
                // All set values are read inside one bucket transaction so they form a consistent
                // set.
                using (Transaction.On(Bucket)) {
                    ControlNormalForceOptions options = MakeControlNormalForceOptions(NormalForceControlSetInitialValue,
                                                                                      NormalForceControlReturnType,
                                                                                      false, false);
                    command = MakeControlNormalForceCommand(NormalForceControlTensionOrCompression,
                                                            NormalForceControlNormalForce,
                                                            NormalForceControlTolerance,
                                                            NormalForceControlGapChangeLimitDown,
                                                            NormalForceControlGapChangeLimitUp, options);
                }

                // Not waited on; OnSendCompleted refreshes the settings for ApplyNormalForce.
                SendCommand(command, Resources.SendAxialForceControlTitle, WaitForCompletion.No);
            }
        }

        private void CopyNormalForceSetValues(Guid scalarId) {
            // Runs for any of the six firmware control scalars and recopies the whole set each
            // time.
            if (scalarId == ARScalarIds.ControlNormalForce || scalarId == ARScalarIds.ControlNormalForceSetInitial ||
                scalarId == ARScalarIds.ControlNormalForceTolerance ||
                scalarId == ARScalarIds.ControlNormalForceGapChangeLimitDown ||
                scalarId == ARScalarIds.ControlNormalForceGapChangeLimitUp ||
                scalarId == ARScalarIds.ControlNormalForceOption) {
                double normalForce = GetDouble(ARScalarIds.ControlNormalForce);
                SetValue(ARScalarIds.ControlSetNormalForce, Math.Abs(normalForce));
                // A negative reported force maps to 0, zero or positive to 1, matching the sign
                // flip made for tension when sending.
                int tensionOrCompression = normalForce < 0.0 ? 0 : 1;
                SetValue(ARScalarIds.ControlSetNormalForceTensionOrCompression, tensionOrCompression);
                SetValue(ARScalarIds.ControlSetNormalForceTolerance, GetDouble(ARScalarIds.ControlNormalForceTolerance));

                double up = GetDouble(ARScalarIds.ControlNormalForceGapChangeLimitUp);
                double down = GetDouble(ARScalarIds.ControlNormalForceGapChangeLimitDown);
                // Limits are copied only when both are known, so one missing limit leaves both set
                // values as they were.
                if (!double.IsNaN(up) && !double.IsNaN(down)) {
                    SetValue(ARScalarIds.ControlSetNormalForceGapChangeLimitUp, up);
                    SetValue(ARScalarIds.ControlSetNormalForceGapChangeLimitDown, down);
                }

                int options = GetInt(ARScalarIds.ControlNormalForceOption);
                // Example: options 1 gives SetInitial 1 and outside action 1; options 2 gives 0
                // and 0, which MakeControlNormalForceOptions turns back into ReturnToWindow.
                int setInitialValue = (options >> 0) & 1;
                int outsideActionReturnWindow = ((options >> 1) & 1) ^ 1;
                SetValue(ARScalarIds.ControlSetNormalForceSetInitial, setInitialValue);
                SetValue(ARScalarIds.ControlSetNormalForceActionOutsideRange, outsideActionReturnWindow);
            }
        }

        /// <summary>
        /// Send gap monitor off command and await completion
        /// </summary>
        private void SendGapMonitorOff() {
            // Runs on its own thread, not marked as a background thread, passing LeaveGapValue.
            var backgroundThread =
                new Thread(SendGapMonitorOffBackground) { Name = "AR Gap Monitor Off" };
            backgroundThread.Start(GapMonitorOffSetting.LeaveGapValue);
        }

        private void SendGapMonitorOffBackground(object settings) {
            try {
                var gapMonitorSettings = (GapMonitorOffSetting)settings;
                // Errors go to a thread-safe dialog, exceptions go through MainAppNotify, and
                // OnSendCompleted runs in every case.
                ActualCommsError response = SendGapMonitorOff(gapMonitorSettings);
                if (!response.IsNoError) {
                    ShowErrorThreadSafe(Resources.SendGapMonitorOffTitle, response);
                }
            }
            catch (Exception e) {
                MainAppNotify.NotifyDialog(NotificationLevel.RS232, 35203,
                                           Resources.GapMonitorOffFailed, e, true);
            }
            finally {
                OnSendCompleted();
            }
        }

        /// <summary>
        /// Moves the head to the entered set gap.
        /// </summary>
        private void SendGap() {
            // Uses the ControlSetGap scalar as the target gap.
            SendGap(GetDouble(ARScalarIds.ControlSetGap));
        }

        /// <summary>
        /// Moves the head to the given gap on a background thread.
        /// </summary>
        private void SendGap(double gap) {
            CheckParameter.ForNull(Instrument, null);
            if (!double.IsNaN(gap)) {
                var parameters = new SendGapParameters(gap);
                // Reset before starting so the wait below only returns for this send.
                CommsSentEvent.Reset();
                var backgroundThread =
                    new Thread(SendGapMethod) { Name = "AR Send gap (control)" };
                backgroundThread.Start(parameters);
                // Waits at most 500 ms; parameters is an object shared with the thread, so
                // whatever it has set by then is read here, and a slower send shows no outcome.
                CommsSentEvent.WaitOne(500);
                // A sent gap triggers a settings refresh, a blocked rise shows a message, and a
                // comms failure goes to NotifyCommsFailure.
                if (parameters.GapSet) {
                    RefreshGapMonitorSettings();
                }
                else {
                    if (parameters.FailReason.IsNoError) {
                        if (parameters.CannotRaiseHead) {
                            TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Resources.GapControlPanelTitle,
                                                         Resources.CannotRaiseHead,
                                                         MessageBoxIcon.Exclamation);
                        }
                    }
                    else {
                        Instrument.NotifyCommsFailure(parameters.FailReason);
                    }
                }
            }
        }

        private string MakeSendGapCommand(double gap) {
            var command = new StringBuilder();
            command.Append("SET GAP ");
            // default is in metres, but for this command the value needs to be in microns
            CommsRequest.AppendValueForComms(((gap - GapOffset) * 1000000), command);
            return command.ToString();
        }

        private void SendGapMethod(object command) {
            try {
                var parameters = command as SendGapParameters;
                CheckParameter.ForNull(parameters, "Send gap parameters");
                // parameters is a class instance, so the ref call updates the same object
                // SendGap(double) reads.
                SendGapAndWait(ref parameters);
            }
            catch (Exception e) {
                MainAppNotify.NotifyDialog(NotificationLevel.RS232, 35204,
                                           Resources.SendGapFailed, e, true);
            }
            finally {
                try {
                    // Wakes SendGap(double) even after an exception.
                    CommsSentEvent.Set();
                }
                catch (ObjectDisposedException) {
                    // The control was disposed while this send was running; nobody is waiting.
                }
            }
        }

        private void WaitForGap(ref SendGapParameters parameters) {
            CheckParameter.ForNull(Instrument, null);
            CommsReply<GapValue> gapRead = ReadGap(CommsRequestFlags.None);
            // A failed read or invalid gap skips the wait and leaves FailReason untouched.
            if (gapRead.CommsError.IsNoError && gapRead.Value.IsGapValid) {
                // The experiment option to skip gap waits is honoured unless the parameters ask to
                // ignore it.
                if (!Instrument.ExperimentOptionsInternal.GapOptions.OverrideWaitForGap ||
                    parameters.IgnoreOverrideWaitForGap) {
                    var waitGap = new CommonStep.WaitValueGap(Instrument, parameters.RequiredGap)
                                      {
                                          Tolerance =
                                              Instrument.ExperimentOptionsInternal.GapOptions
                                              .GapWaitTolerance
                                      };

                    string prompt = string.IsNullOrEmpty(parameters.TextPrompt)
                                        ? Resources.WaitingForGap
                                        : parameters.TextPrompt;
                    using (
                        var waitHandler = new CommonStep.WaitValueHandler(waitGap, prompt,
                                                                          CommonStep.AllowUserOverride.Yes, Instrument)) {
                        // Whether the user may end the wait early comes from the parameters,
                        // replacing the value given to the constructor.
                        waitHandler.OverrideAllowed = parameters.AllowOverrideWaitForGap
                                                          ? CommonStep.AllowUserOverride.Yes
                                                          : CommonStep.AllowUserOverride.No;
                        waitHandler.TimeToWait = parameters.TimeToWait;
                        parameters.FailReason = waitHandler.Wait();
                    }
                }
            }
        }

        private bool CanMoveHeadUp(ref SendGapParameters parameters) {
            CheckParameter.ForNull(Instrument, null);
            bool clear = false;
            OvenState ovenState;
            // Oven state is read from the instrument immediately rather than taken from cached
            // status.
            parameters.FailReason = Instrument.ReadOvenStatus(CommsRequestFlags.Immediate, out ovenState);
            if (parameters.FailReason.IsNoError) {
                clear = CanMoveHeadUp(ovenState, parameters.RequiredGap);
            }

            return clear;
        }

        private void StopHead() {
            StopHeadRequest(true);
        }

        private void RaiseHeadUi() {
            CheckParameter.ForNull(Instrument, null);
            SendGap(Instrument.BackoffDistance);
        }

        private void GoToGeometryGap() {
            CheckParameter.ForNull(Instrument, null);
            SendGap(Instrument.GeometryGap);
        }

        private void GoToTrimGap() {
            CheckParameter.ForNull(Instrument, null);
            // Without trim gap support nothing is sent.
            if (AllowTrimGap) {
                SendGap(Instrument.TrimGap + Instrument.GeometryGap);
            }
        }

        private void MoveHead([Localizable(false)] string moveCommand) {
            CheckParameter.ForNull(Instrument, null);
            // Only Up needs the instrument's clearance check; Down is always allowed.
            bool clear = moveCommand != "U" || Instrument.CanMoveHeadUp();
            // Any earlier manual move is removed without an abort, even when the new move is
            // refused.
            StopHeadRequest(false);
            if (clear) {
                // Adds the manual movement flag to whatever flags are already set.
                SetGapMovingState(GetGapMovingState() | HeadMovingState.TriosManual);
                var request = new CommsRequest(moveCommand, CommsRequestFlags.None, Instrument, 0);
                Instrument.AddBackgroundCommand(request, false);
                _headMoveRequest = request;
            }
        }

        private void StopHeadRequest(bool doSendGapAbort = false) {
            CheckParameter.ForNull(Instrument, null);
            // The abort decision is the same whether or not a manual move was queued.
            if (_headMoveRequest != null) {
                Instrument.RemoveBackgroundCommand(_headMoveRequest);
                SendBackgroundGapAbort(doSendGapAbort);
                _headMoveRequest = null;
            }
            else {
                SendBackgroundGapAbort(doSendGapAbort);
            }
        }

        private void SendBackgroundGapAbort(bool doSendGapAbort) {
            CheckParameter.ForNull(Instrument, null);
            if (doSendGapAbort) {
                // Queues GAPABORT, clears all moving flags and starts a one-second window during
                // which gap changes are ignored.
                var request = new CommsRequest("GAPABORT", CommsRequestFlags.None, Instrument, 0);
                Instrument.AddBackgroundCommand(request, true);
                SetGapMovingState(HeadMovingState.None);
                MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTickAfterGapAbort);
                // Removing first restarts the timer rather than registering a second callback.
                MainApp.App.IdleScheduler.AddClientForIdleProcessing(1, new TimeSpan(0, 0, 1), OnIdleTickAfterGapAbort);
                IgnoreGapChanging = true;
            }
        }

        private void OnIdleTickAfterGapAbort(object sender, EventArgs e) {
            // One-shot: clears the flag and unregisters itself.
            IgnoreGapChanging = false;
            MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTickAfterGapAbort);
        }

        private void ScalarsChanged(object sender, MultipleEventArgs e) {
            var sentBucket = sender as ScalarBucket;
            // Events from other senders are ignored.
            if (sentBucket != null) {
                //every time someone writes into the bucket we should get an eventargx collection
                lock (_key) {
                    if (ChangedScalars == null) {
                        ChangedScalars = new List<Guid>();
                    }

                    for (int i = 0; i < e.Count; i++) {
                        var changed = e[i] as ScalarChangedInBucketEventArgs;

                        // sender knows bucket, but args have ID information.
                        if (changed != null) {
                            // Duplicates are dropped, so a scalar changing several times before
                            // processing is handled once.
                            if (!ChangedScalars.Contains(changed.Id)) {
                                ChangedScalars.Add(changed.Id);
                            }
                        }
                    }

                    if (ChangedScalars.Count > 0) {
                        _scalarChangedEvent.Set();
                    }
                }
            }
        }

        private void ScalarsChangedMethod() {
            try {
                var handles = new WaitHandle[2] { _stopThreadEvent, _scalarChangedEvent };
                do {
                    // Index 0 is the stop event.
                    int waitHandle = WaitHandle.WaitAny(handles);
                    if (waitHandle == 0) {
                        break;
                    }

                    // Waits 200 ms after a change so further changes can gather, exiting early if
                    // stop is signalled in that time.
                    if (_stopThreadEvent.WaitOne(200)) {
                        break;
                    }

                    OnProcessScalarChanged();
                } while (!_stopThreadEvent.WaitOne(0));
            }
            catch (Exception e) {
                MainAppNotify.NotifyDialog(NotificationLevel.RS232, 35202,
                                           Resources.GapScalarsChangedFailed, e, true);
            }
            finally {
                // Tells Dispose that the thread has ended.
                _threadClosedEvent.Set();
            }
        }

        private void OnProcessScalarChanged() {
            CheckParameter.ForNull(Instrument, null);
            // Quick check before taking the bucket transaction and lock.
            if (ChangedScalars != null && ChangedScalars.Count > 0) {
                // Transaction before lock, the same order GetState uses; reversing it could leave
                // the two threads each holding one and waiting for the other.
                using (Transaction.On(Bucket)) {
                    lock (_key) {
                        // Reset under the lock before draining, so a change queued after this
                        // point sets it again.
                        _scalarChangedEvent.Reset();
                        while (ChangedScalars.Count > 0) {
                            Guid scalarId = ChangedScalars[0]; // to remove the first item from the list
                            ChangedScalars.RemoveAt(0);

                            if (scalarId != Guid.Empty) {
                                // Mirrors a new commanded gap into ControlSetGap, then refreshes
                                // the normal force set values.
                                CopySetPoint(scalarId, RheologyScalarIds.ControlCommandedGap, ARScalarIds.ControlSetGap);
                                CopyNormalForceSetValues(scalarId);

                                var sender = new CommonStep.StepScalarHandler(Instrument.ProcedureScalarHandler);
                                // Each changed scalar is forwarded to the procedure scalar
                                // handler.
                                sender.ProcedureScalarChanged(Bucket, scalarId, 0);

                                if (scalarId == RheologyScalarIds.ControlGap) {
                                    // Gap movement handling runs on this thread while the lock is
                                    // held, so GapChanged handlers do too.
                                    OnGapChanged();
                                }
                            }
                        }
                    }
                }
            }
        }

        private void CopySetPoint(Guid idChanged, Guid idSetPoint, Guid idEnteredValue) {
            CheckParameter.ForNull(Instrument, null);
            if (idChanged == idSetPoint) {
                // Copies only when different, avoiding a redundant procedure notification.
                if (GetDouble(idEnteredValue) != GetDouble(idSetPoint)) {
                    // Assumption is that the gap is read as an absolute.
                    SetValue(idEnteredValue, GetDouble(idSetPoint));
                    var sender = new CommonStep.StepScalarHandler(Instrument.ProcedureScalarHandler);
                    sender.ProcedureScalarChanged(Bucket, idSetPoint, 0);
                }
            }
        }

        /// <summary>
        /// Sends GapChanged event when change detected.
        /// </summary>
        private void OnGapChanged() {
            // Skipped entirely while a recent abort is being settled.
            if (!IgnoreGapChanging) {
                double newGap = GetDouble(RheologyScalarIds.ControlGap);
                // Example: 0.0010000 to 0.0010005 m differs by 5e-7, under 1e-6, so no movement is
                // flagged.
                bool gapChanged = HasGapChanged(LastGapValue, newGap);
                LastGapValue = newGap;
                if (gapChanged) {
                    SetGapMovingState(GetGapMovingState() | HeadMovingState.Moving);
                }

                if (gapChanged) {
                    MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTickGapChange);
                    // Each change restarts a 2-second timer, so the Moving flag clears once
                    // readings stay within the threshold for that long.
                    MainApp.App.IdleScheduler.AddClientForIdleProcessing(1, new TimeSpan(0, 0, 2),
                                                                         OnIdleTickGapChange);
                }

                if (GapChanged != null) {
                    // Raised on every ControlGap update outside the abort window, whether or not
                    // the head moved.
                    GapChanged(this, new GapChangedEventArgs(CurrentGap));
                }
            }
        }

        private void OnIdleTickGapChange(object sender, EventArgs e) {
            CheckParameter.ForNull(Instrument, null);
            // While background is disabled the callback stays registered and the Moving flag is
            // kept.
            if (Instrument.BackgroundEnabled) {
                MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTickGapChange);
                SetGapMovingState(GetGapMovingState() & ~HeadMovingState.Moving);
            }
        }

        private HeadMovingState GetGapMovingState() {
            return (HeadMovingState)GetInt(GapStatusScalarId);
        }

        private void SetGapMovingState(HeadMovingState moving) {
            HeadMovingState oldValue = GetGapMovingState();
            // Written every time, but the event only fires on a real change, on the calling
            // thread.
            SetValue(GapStatusScalarId, (int)moving);
            if (oldValue != moving) {
                if (GapMovingStateChanged != null) {
                    GapMovingStateChanged(this, new GapMovingStateChangedEventArgs(moving));
                }
            }
        }

        private void StoreGapOffset() {
            CheckParameter.ForNull(Instrument, null);
            // Only submersion clamps supply an offset; every other geometry, or none, uses 0.
            var geometry = Instrument.CurrentGeometry as ArSubmersionClamps;
            GapOffset = geometry != null ? geometry.GapOffset : 0;
            // Static definitions, so the offset applies to every instance's refresh.
            _localCurrentGapValueDefinition.Offset = GapOffset;
            _localSetGapValueDefinition.Offset = GapOffset;
        }

        private ActualCommsError SendGapTemperatureCompensationLocal(double gapTemperatureCompensation, CommsRequestFlags flags) {
            CheckParameter.ForNull(Instrument, null);

            TemperatureSystem temperatureSystem;
            ActualCommsError commsError = GetActualTemperatureSystem(flags, out temperatureSystem);

            // A default or disconnected temperature system makes this a no-op returning NoError.
            if (commsError.IsNoError && temperatureSystem != default(TemperatureSystem) && temperatureSystem != TemperatureSystem.NotConnected) {
                TemperatureSystemSettings settings;
                // Read-modify-write: the full calibration set is read so only Compensation
                // changes.
                commsError = Instrument.InstrumentOptionsInternal.ReadTemperatureCalibrationValues(temperatureSystem, out settings);
                if (commsError.IsNoError) {
                    settings.Compensation = gapTemperatureCompensation;
                    commsError = Instrument.InstrumentOptionsInternal.SendTemperatureCalibrationValues(settings);
                }
            }

            return commsError;
        }

        private ActualCommsError GetActualTemperatureSystem(CommsRequestFlags flags, out TemperatureSystem temperatureSystem) {
            CheckParameter.ForNull(Instrument, null);

            TemperatureSystem requestedTemperatureSystem;
            TemperatureSystem activeTemperatureSystem;
            ActualCommsError commsError = ArTemperatureControl.RequestTemperatureCalibrationActiveValues(Instrument, out activeTemperatureSystem, out requestedTemperatureSystem, flags);

            // The requested system is discarded; only the active one is used, and default on
            // error.
            temperatureSystem = commsError.IsNoError ? activeTemperatureSystem : default(TemperatureSystem);

            return commsError;
        }

        private void ForceZeroGap() {
            var backgroundThread = new Thread(ForceZeroGapBackground) { Name = "AR Force Zero gap" };
            backgroundThread.Start();
        }

        private void ForceZeroGapBackground() {
            try {
                // Sent on a worker thread; failures are shown through a thread-safe error dialog.
                ActualCommsError response = Instrument.SendCommsRequest("FORCEGAP 0",
                                                                        CommsRequestFlags.None);
                if (!response.IsNoError) {
                    ShowErrorThreadSafe(Resources.ForceZeroGapTitle, response);
                }
            }
            catch (Exception e) {
                MainAppNotify.NotifyDialog(NotificationLevel.RS232, 35230,
                                           Resources.ForceZeroGapFailed, e, true);
            }
            finally {
                OnSendCompleted();
            }
        }

        /// <summary>
        /// Sends a zero gap command and handles steps as needed.
        /// </summary>
        private void ZeroGap() {
            // Path taken by DoCommand for ZeroGap, so the caller is not blocked.
            var backgroundThread = new Thread(ZeroGapBackground) { Name = "AR Zero gap" };
            backgroundThread.Start();
        }

        private void ZeroGapBackground() {
            //handler initialization.
            IZeroGapHandler handler = Instrument.GetHandler("ARZeroGap") as IZeroGapHandler;
            // Runs the handler's Perform directly, without PromptBeforeZeroGap or the movement and
            // raise settings applied by the public ZeroGap.
            if (handler != null) {
                handler.Perform();
            }
        }
    }
}
