/*
 * Drives an autosampler as an instrument node: it moves sample and reference pans between tray
 * locations and fixed target locations, parks and resets the loader arm, and reads and writes the
 * stored position calibrations. Each motion method sends a chain of instrument commands and either
 * stops or carries on when a step fails. Where the arm ended up is kept in a lock-guarded tracked
 * position, which LastKnownParkArmPosition, IsAuxiliaryUiMotionPending and TryGetRestParkArmStatus
 * read. Incoming statuses update the reference return location. When an action status arrives with
 * the id registered in the constructor, the user calibration points are read again.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.InstrumentMercurySdt.Nodes
{
    /// <summary>
    /// Adds arm-position tracking, parking, reference-pan moves and calibration commands to the
    /// inherited autosampler node. IsInMotion, StartNew, SampleReturnLocation and
    /// RaisePropertyChanged come from the base classes and are used throughout.
    /// </summary>
    public class SDTASNode : MercuryAutoSamplerNode
    {
        /// <summary>
        /// Used as the Location of the X go-to-location command in TryParkArm when furnaceSide is
        /// false.
        /// </summary>
        public const int SdtParkTraySideXLocation = 6;

        /// <summary>
        /// Target of LoadReference and source of UnloadReference; nothing in this class reassigns
        /// it.
        /// </summary>
        private int _referenceLocation = 501;

        /// <summary>
        /// Guards _lastKnownParkArmField, which is written both from the calling thread and from
        /// tasks started with Task.Factory.StartNew in TryParkArm and Reset.
        /// </summary>
        private readonly object _lastKnownParkArmLock = new object();

        /// <summary>
        /// Holds the enum default until the first move or reset records a position, and is only
        /// read or written under _lastKnownParkArmLock.
        /// </summary>
        private SdtLoaderArmTrackedPosition _lastKnownParkArmField;
        // Notifies listeners when the loader-arm rest position changes. Equality check prevents duplicate
        // notifications for repeated identical status frames.
        private void SetLastKnownParkArmField(SdtLoaderArmTrackedPosition value)
        {
            // The compare and write happen under the lock, but the notifications below are raised
            // after it is released, so handlers don't run while it is held.
            lock (_lastKnownParkArmLock)
            {
                if (_lastKnownParkArmField == value)
                {
                    return;
                }

                _lastKnownParkArmField = value;
            }

            // Both names are raised because IsAuxiliaryUiMotionPending is derived from the same
            // field.
            RaisePropertyChanged(nameof(LastKnownParkArmPosition));
            RaisePropertyChanged(nameof(IsAuxiliaryUiMotionPending));
        }

        /// <summary>
        /// Gives InTransit while the node is in motion, otherwise the tracked value, or Unknown
        /// when nothing has been recorded yet.
        /// </summary>
        public SdtLoaderArmTrackedPosition LastKnownParkArmPosition
        {
            get
            {
                // While the autosampler is in motion the arm is reported as in transit regardless of the tracked value.
                if (IsInMotion)
                {
                    return SdtLoaderArmTrackedPosition.InTransit;
                }

                lock (_lastKnownParkArmLock)
                {
                    // A field still at the enum default falls through to Unknown below.
                    if (_lastKnownParkArmField != default(SdtLoaderArmTrackedPosition))
                    {
                        return _lastKnownParkArmField;
                    }
                }

                return SdtLoaderArmTrackedPosition.Unknown;
            }
        }

        /// <summary>
        /// True only while the tracked field is InTransit, which TryParkArm sets before sending
        /// anything. Unlike LastKnownParkArmPosition, it ignores IsInMotion.
        /// </summary>
        public override bool IsAuxiliaryUiMotionPending
        {
            get
            {
                lock (_lastKnownParkArmLock)
                {
                    return _lastKnownParkArmField == SdtLoaderArmTrackedPosition.InTransit;
                }
            }
        }

        /// <summary>
        /// Indicates whether the auto sampler arm is moving or resting at a known park position.
        /// </summary>
        public bool TryGetRestParkArmStatus(out string armPosition, out bool treatAsMoving)
        {
            // Reading through the property means an autosampler in motion is reported as InMotion,
            // whatever the field holds.
            SdtLoaderArmTrackedPosition lastKnownArmPosition = LastKnownParkArmPosition;
            // Both outputs get neutral values so callers can read them even when false is
            // returned.
            if (lastKnownArmPosition == default(SdtLoaderArmTrackedPosition))
            {
                armPosition = null;
                treatAsMoving = false;
                return false;
            }

            // Example: AtTray gives armPosition "AtTray", treatAsMoving false and a true return.
            // InTransit gives "InMotion" with treatAsMoving true.
            treatAsMoving = lastKnownArmPosition == SdtLoaderArmTrackedPosition.InTransit;
            switch (lastKnownArmPosition)
            {
                case SdtLoaderArmTrackedPosition.InTransit:
                    armPosition = "InMotion";
                    return true;
                case SdtLoaderArmTrackedPosition.AtTray:
                    armPosition = "AtTray";
                    return true;
                case SdtLoaderArmTrackedPosition.AtFurnace:
                    armPosition = "AtFurnace";
                    return true;
                // Any other value, Unknown included, returns false with a null position, and
                // treatAsMoving is reset to false.
                default:
                    armPosition = null;
                    treatAsMoving = false;
                    return false;
            }
        }

        /// <summary>
        /// Parks the autosampler arm: raises Z to home, homes Y, then moves X to the furnace side (X home) or to the
        /// tray side at <see cref="SdtParkTraySideXLocation"/>.
        /// </summary>
        /// <param name="furnaceSide">True to finish by moving to the home/furnace side. False parks laterally on the tray side at <see cref="SdtParkTraySideXLocation"/>.</param>
        /// <param name="async">Run the command sequence off the calling thread when true.</param>
        /// <param name="onCompletion">Completion callback with whether every command in the chain succeeded.</param>
        public bool TryParkArm(bool furnaceSide, bool async, Action<bool> onCompletion)
        {
            // No command is sent and onCompletion is not called when this returns false.
            if (IsInMotion)
            {
                return false;
            }

            // Mark InTransit immediately (before async work) so IsAuxiliaryUiMotionPending turns true right away.
            SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.InTransit);

            // Sends Z home, Y home, then the X move, in that order. Any non-success result stops
            // the chain, sets the tracked position to Unknown and skips the remaining axes.
            void parkArmBody()
            {
                // Stays false on every early return and in the catch. onCompletion therefore
                // reports true only after all three axis commands succeeded and the final position
                // was recorded.
                bool succeeded = false;
                try
                {
                    Instrument.Log.Debug("Park autosampler: raising Z to home", false);
                    InstrumentCommand zResult = Instrument.SendCommand(
                        new MercuryCmdASSingleAxisHomeAction { MotorHome = MotorSelection.Z });
                    // When the command object is null, the null-conditional gives null, which
                    // compares unequal to Success. A null command is therefore treated as a
                    // failure like any other.
                    if (zResult?.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug(
                            "Park autosampler: Z home failed - " + (zResult?.Result.ToString() ?? "null"),
                            false);
                        SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.Unknown);
                        return;
                    }

                    // Home Y after Z so the staging area is cleared before X moves.
                    Instrument.Log.Debug("Park autosampler: homing Y (clear staging before X move)", false);
                    InstrumentCommand yResult = Instrument.SendCommand(
                        new MercuryCmdASSingleAxisHomeAction { MotorHome = MotorSelection.Y });
                    if (yResult?.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug(
                            "Park autosampler: Y home failed - " + (yResult?.Result.ToString() ?? "null"),
                            false);
                        SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.Unknown);
                        return;
                    }

                    // Furnace side homes X; tray side moves X to the tray park column.
                    InstrumentCommand xResult;
                    if (furnaceSide)
                    {
                        Instrument.Log.Debug("Park autosampler: moving X to home (furnace side)", false);
                        xResult = Instrument.SendCommand(
                            new MercuryCmdASSingleAxisHomeAction { MotorHome = MotorSelection.X });
                    }
                    else
                    {
                        Instrument.Log.Debug($"Park autosampler: moving X to tray park column {SdtParkTraySideXLocation}", false);
                        xResult = Instrument.SendCommand(
                            new MercuryCmdASSingleAxisGoToLocAction { MotorNumber = MotorSelection.X, Location = SdtParkTraySideXLocation });
                    }

                    // Same failure handling for both X variants: log the result, mark Unknown and
                    // return without setting succeeded.
                    if (xResult?.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug(
                            "Park autosampler: X move failed - " + (xResult?.Result.ToString() ?? "null"),
                            false);
                        SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.Unknown);
                        return;
                    }

                    succeeded = true;
                    // The recorded position follows the requested side: AtFurnace for furnaceSide
                    // true, AtTray otherwise.
                    SetLastKnownParkArmField(furnaceSide ? SdtLoaderArmTrackedPosition.AtFurnace : SdtLoaderArmTrackedPosition.AtTray);
                }
                catch (Exception ex)
                {
                    // Exceptions from the command chain are logged and turned into an Unknown
                    // position rather than leaving the method. The finally block still calls
                    // onCompletion.
                    Instrument.Log.Debug($"Park autosampler: unexpected error - {ex.Message}", true);
                    SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.Unknown);
                }
                finally
                {
                    // Runs on every exit path, on the task's thread when async is true.
                    onCompletion?.Invoke(succeeded);
                }
            }

            // With async true this returns before any command runs; the tracked position is
            // already InTransit at that point.
            if (async)
            {
                Task.Factory.StartNew(parkArmBody);
            }
            else
            {
                parkArmBody();
            }

            // True means the sequence was started, not that it succeeded; the outcome is reported
            // only through onCompletion.
            return true;
        }

        /// <summary>
        /// Registers the calibration commands, the get command together with its response type, and
        /// an action status definition. StatusReceived later matches that action's id to refresh
        /// the calibrations.
        /// </summary>
        public SDTASNode(IMercuryInstrument instrument)
            : base(instrument)
        {
            Instrument.AddCommandDefinition(new MercuryAutoSamplerSetStoredCalibrations());
            Instrument.AddCommandDefinition(new MercuryAutoSamplerSetActiveCalFlash());
            Instrument.AddCommandDefinition(new MercuryAutoSamplerGetStoredCalibrations(), new MercuryAutoSamplerGetStoredCalibrationsResponse());
            Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(16850962u, "MercuryAutoSamplerSetActiveCalFlash"));
        }

        /// <summary>
        /// The background calibration read is placed between StartInit and EndInit. EndInit runs on
        /// the task after the read, whether or not the command succeeded.
        /// </summary>
        public override void Init()
        {
            StartInit();
            base.Init();

            Task.Factory.StartNew(() =>
            {
                InstrumentCommand cmd = Instrument.SendCommand(new MercuryAutoSamplerGetStoredCalibrations());
                // On a non-success result, UserCalibrationPoints keeps whatever value it already
                // had.
                if (cmd.Result == InstrumentCommandResult.Success)
                {
                    var response = cmd.Response as MercuryAutoSamplerGetStoredCalibrationsResponse;
                    UserCalibrationPoints = response.CalibrationPoints;
                }

                EndInit();
            });
        }

        #region Calibration
        AutoSamplerPositionData _userCalibrationPoints;
        /// <summary>
        /// The setter is private. Every assignment, even of an equal value, logs and raises
        /// PropertyChanged.
        /// </summary>
        public AutoSamplerPositionData UserCalibrationPoints
        {
            get
            {
                return _userCalibrationPoints;
            }
            private set
            {
                _userCalibrationPoints = value;
                Instrument.Log.Debug($"AutoSampler User Calibration Points refreshed");
                RaisePropertyChanged(nameof(UserCalibrationPoints));
            }
        }

        /// <summary>
        /// Reads the manufacturer calibration set from the instrument and hands it to
        /// ApplyCalPointsToUserCalibration. Returns false without writing anything if that read
        /// fails.
        /// </summary>
        public bool ApplyMfgDefaultsToUserCalibration()
        {
            AutoSamplerPositionData points;
            InstrumentCommand cmd = Instrument.SendCommand(new MercuryAutoSamplerGetStoredCalibrations { SelectedCalSet = CalibrationSet.StoredMfgCal });
            if (cmd.Result == InstrumentCommandResult.Success)
            {
                points = (cmd.Response as MercuryAutoSamplerGetStoredCalibrationsResponse).CalibrationPoints;
            }
            else
            {
                Instrument.Log.Debug($"Failed to get the Mfg defaults from the instruments: {cmd.Result}", true);

                return false;
            }

            return ApplyCalPointsToUserCalibration(points);
        }

        /// <summary>
        /// Stores points into the current calibration set, makes that set active in flash, then
        /// re-reads the stored calibrations into UserCalibrationPoints. Returns false as soon as
        /// either write fails. A failed re-read still returns true and leaves the property
        /// unchanged.
        /// </summary>
        public bool ApplyCalPointsToUserCalibration(AutoSamplerPositionData points)
        {
            InstrumentCommand cmd = Instrument.SendCommand(new MercuryAutoSamplerSetStoredCalibrations 
            { 
                Destination = CalibrationSet.StoredCurrentCal,
                CalibrationPoints = points
            });
            if (cmd.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug($"Failed to set the Mfg defaults to the instrument: {cmd.Result}", true);

                return false;
            }

            // Only reached after the store command succeeded.
            cmd = Instrument.SendCommand(new MercuryAutoSamplerSetActiveCalFlash { Destination = CalibrationSet.StoredCurrentCal });
            if (cmd.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug($"Failed to set the Mfg defaults to the instruments: {cmd.Result}", true);

                return false;
            }

            Instrument.Log.Debug($"Successfully applied the Mfg defaults to the Auto Sampler's user calibration");

            // Re-reading, instead of assigning points directly, makes the property hold what the
            // instrument returns after the update.
            cmd = Instrument.SendCommand(new MercuryAutoSamplerGetStoredCalibrations());
            if (cmd.Result == InstrumentCommandResult.Success)
            {
                var response = cmd.Response as MercuryAutoSamplerGetStoredCalibrationsResponse;
                UserCalibrationPoints = response.CalibrationPoints;
            }

            return true;
        }
        #endregion // Calibration

        /// <summary>
        /// Raises a notification only when the reported value differs, so repeated identical
        /// statuses stay silent.
        /// </summary>
        private void SetDSCASStatusProperties(MercuryASStatus status)
        {
            if (ReferenceReturnLocation != status.ReferenceReturnLocation)
            {
                ReferenceReturnLocation = status.ReferenceReturnLocation;
                RaisePropertyChanged(nameof(ReferenceReturnLocation));
            }
        }

        /// <summary>
        /// The base handles every status first; the autosampler-specific parts are applied
        /// afterwards.
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);

            if (status is MercuryASStatus)
            {
                MercuryASStatus asStatus = status as MercuryASStatus;
                SetDSCASStatusProperties(asStatus);
            }

            // Matches the action id registered in the constructor. On that status the calibrations
            // are read synchronously inside this handler. A failed read returns early and leaves
            // UserCalibrationPoints as it was.
            if (status is MercuryActionStatus && (status as MercuryActionStatus).Command.Id == 16850962u)
            {
                InstrumentCommand cmd = Instrument.SendCommand(new MercuryAutoSamplerGetStoredCalibrations());
                
                if (cmd.Result != InstrumentCommandResult.Success)
                {
                    return;
                }
                
                var response = cmd.Response as MercuryAutoSamplerGetStoredCalibrationsResponse;
                UserCalibrationPoints = response.CalibrationPoints;
            }
        }

        /// <summary>
        /// Set only from autosampler statuses. A value of 0 makes UnloadReference skip its move.
        /// </summary>
        public int ReferenceReturnLocation { get; private set; }

        /// <summary>
        /// Moves a pan from location to _referenceLocation, then closes the lid, all inside
        /// StartNew with onCompletion. The tracked position follows the move result, but the value
        /// the lambda returns is the result of the lid close alone.
        /// </summary>
        public bool LoadReference(int location, Action<bool> onCompletion = null)
        {
            return StartNew(() =>
            {
                Instrument.Log.Debug("Load Reference Pan sent to Instrument");
                InstrumentCommand cmd = Instrument.SendCommand(new MercuryCmdASMovePanAction { FromLocation = location, ToLocation = _referenceLocation, PanType = Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum.LID });
                if (cmd.Result == InstrumentCommandResult.Success)
                {
                    SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.AtFurnace);
                }
                else
                {
                    SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.Unknown);
                    Instrument.Log.Debug("Failed to send AutoSampler Move command during load reference: " + cmd.Result);
                }

                //All moves should end with closing of the arm...
                MercuryCmdASMoveLidAction action = new MercuryCmdASMoveLidAction();
                // The close is sent even when the move above failed, so the lid is closed after
                // both outcomes.
                action.MoveLid = MercuryMoveLidState.Close;
                cmd = Instrument.SendCommand(action);

                if (cmd.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to send park command: " + cmd.Result);
                }

                return cmd.Result == InstrumentCommandResult.Success;
            },
            onCompletion);
        }

        /// <summary>
        /// Same sequence as LoadReference, except the pan goes to location 500 instead of
        /// _referenceLocation.
        /// </summary>
        public override bool LoadSample(int location, Action<bool> onCompletion = null)
        {
            return StartNew(() =>
            {
                Instrument.Log.Debug("Load Sample Pan sent to Instrument");
                InstrumentCommand cmd = Instrument.SendCommand(new MercuryCmdASMovePanAction { FromLocation = location, ToLocation = 500, PanType = Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum.LID });
                if (cmd.Result == InstrumentCommandResult.Success)
                {
                    SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.AtFurnace);
                }
                else
                {
                    SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.Unknown);
                    Instrument.Log.Debug("Failed to send AutoSampler Move command during load sample: " + cmd.Result);
                }

                //All moves should end with closing of the arm...
                MercuryCmdASMoveLidAction action = new MercuryCmdASMoveLidAction();
                action.MoveLid = MercuryMoveLidState.Close;
                cmd = Instrument.SendCommand(action);

                if (cmd.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to send park command: " + cmd.Result);
                }

                return cmd.Result == InstrumentCommandResult.Success;
            },
            onCompletion);
        }

        /// <summary>
        /// Moves the pan from location 500 back to SampleReturnLocation, then closes the lid. When
        /// SampleReturnLocation is 0, no command is sent, the position becomes Unknown and the
        /// lambda reports true.
        /// </summary>
        public override bool UnloadSample(Action<bool> onCompletion = null, bool closeLid = true)
        {
            return StartNew(() =>
            {
                if (SampleReturnLocation == 0)
                {
                    SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.Unknown);
                    return true;
                }

                Instrument.Log.Debug("Unload Sample Pan sent to Instrument");
                InstrumentCommand cmd = Instrument.SendCommand(new MercuryCmdASMovePanAction { FromLocation = 500, ToLocation = SampleReturnLocation, PanType = Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum.LID });
                if (cmd.Result == InstrumentCommandResult.Success)
                {
                    SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.AtTray);
                }
                else
                {
                    SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.Unknown);
                    Instrument.Log.Debug("Failed to send AutoSampler Move command during unload sample: " + cmd.Result);
                }

                //All moves should end with closing of the arm...
                MercuryCmdASMoveLidAction action = new MercuryCmdASMoveLidAction();
                action.MoveLid = MercuryMoveLidState.Close;
                cmd = Instrument.SendCommand(action);

                if (cmd.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to send park command: " + cmd.Result);
                }

                return cmd.Result == InstrumentCommandResult.Success;
            },
            onCompletion);
        }

        /// <summary>
        /// Mirrors UnloadSample for the reference pan: it moves from _referenceLocation back to
        /// ReferenceReturnLocation, the value last taken from a status.
        /// </summary>
        public bool UnloadReference(Action<bool> onCompletion = null, bool closeLid = true)
        {
            return StartNew(() =>
            {
                // 0 is the value the property holds until a status has reported a location, so no
                // move is attempted then.
                if (ReferenceReturnLocation == 0)
                {
                    SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.Unknown);
                    return true;
                }

                Instrument.Log.Debug("Unload Reference Pan sent to Instrument");
                InstrumentCommand cmd = Instrument.SendCommand(new MercuryCmdASMovePanAction { FromLocation = _referenceLocation, ToLocation = ReferenceReturnLocation, PanType = Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum.LID });
                if (cmd.Result == InstrumentCommandResult.Success)
                {
                    SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.AtTray);
                }
                else
                {
                    SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.Unknown);
                    Instrument.Log.Debug("Failed to send AutoSampler Move command during unload reference: " + cmd.Result);
                }

                //All moves should end with closing of the arm...
                MercuryCmdASMoveLidAction action = new MercuryCmdASMoveLidAction();
                action.MoveLid = MercuryMoveLidState.Close;
                cmd = Instrument.SendCommand(action);

                if (cmd.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to send park command: " + cmd.Result);
                }

                return cmd.Result == InstrumentCommandResult.Success;
            },
            onCompletion);
        }

        /// <summary>
        /// A fixed count; it does not depend on any status.
        /// </summary>
        public override int NumberTrayLocations
        {
            get
            {
                return 30;
            }
        }

        /// <summary>
        /// Runs the reset chain on a background task and returns true at once. The outcome is
        /// reported only through onCompletion.
        /// </summary>
        public override bool Reset(Action<bool> onCompletion)
        {
            void action()
            {
                Instrument.Log.Debug("Beginning Autosampler reset sequence");
                // One command object is reused: MotorResetHome is switched to the next axis right
                // after each send. Each later send happens only if the previous result was
                // success, in the order Z, Y, X, Grip, then the generic action logged as clearing
                // pan status, then the lid close.
                MercuryCmdASSingleAxisResetHomeAction command = new MercuryCmdASSingleAxisResetHomeAction { MotorResetHome = MotorSelection.Z };
                Instrument.Log.Debug("Sending reset Z motor command");
                InstrumentCommand cmd = Instrument.SendCommand(command);
                Instrument.Log.Debug($"ASNode: AS RESET ERRORCODE:{cmd.ErrorCode}");
                // Example: if the Y reset fails, X is never sent. cmd still holds the Y command,
                // so the failure log and onCompletion(false) below refer to that command.
                command.MotorResetHome = MotorSelection.Y;
                if (cmd.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Sending reset Y motor command");
                    cmd = Instrument.SendCommand(command);
                    Instrument.Log.Debug($"ASNode: AS RESET ERRORCODE:{cmd.ErrorCode}");
                    command.MotorResetHome = MotorSelection.X;
                    if (cmd.Result == InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Sending reset X motor command");
                        cmd = Instrument.SendCommand(command);
                        Instrument.Log.Debug($"ASNode: AS RESET ERRORCODE:{cmd.ErrorCode}");
                        command.MotorResetHome = MotorSelection.Grip;
                        if (cmd.Result == InstrumentCommandResult.Success)
                        {
                            Instrument.Log.Debug("Sending reset Grip motor command");
                            cmd = Instrument.SendCommand(command);
                            if (cmd.Result == InstrumentCommandResult.Success)
                            {
                                Instrument.Log.Debug("Sending Clear Pan status command");
                                cmd = Instrument.SendCommand(new MercuryGenericAction(16850959u, "GenericAction"));
                                if (cmd.Result == InstrumentCommandResult.Success)
                                {
                                    Instrument.Log.Debug("Sending Park Command");
                                    MercuryCmdASMoveLidAction lidAction = new MercuryCmdASMoveLidAction();
                                    lidAction.MoveLid = MercuryMoveLidState.Close;
                                    cmd = Instrument.SendCommand(lidAction);
                                }
                            }

                        }
                    }
                }

                // The position is set to Unknown after every reset, whether or not it succeeded.
                SetLastKnownParkArmField(SdtLoaderArmTrackedPosition.Unknown);
                // cmd is whichever command ran last, so success here means the whole chain, ending
                // with the lid close, succeeded.
                if (cmd.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug($"Failed to complete auto sampler reset: {cmd.CommandKey}{cmd.Result}");
                }

                if (onCompletion != null)
                {
                    onCompletion(cmd.Result == InstrumentCommandResult.Success);
                }
            }
            // Unlike TryParkArm, there is no IsInMotion check, so a reset task is started on every
            // call.
            Task.Factory.StartNew(action);
            return true;
        }
    }
}
