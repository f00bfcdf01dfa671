/*
 * Controls an instrument's motor spindle by sending torque, velocity, displacement, motor-mode and
 * bearing-mode requests over the instrument's comms, reading values back, and keeping a scalar
 * bucket of set points and entered values in step. Commands from the UI enter through DoCommand,
 * which starts a worker thread running ProcessDoCommand. That method dispatches to helpers which
 * convert an entered stress, shear rate or strain into motor units using the current gap,
 * range-check it, send it, and then raise MotorCommandSent or show an error titled from
 * CommandTitles. Background refresh definitions poll the device into the bucket, and
 * ScalarsChanged copies changed set points into their entered scalars, derives SpindleLocked from
 * the motor state, and forwards every change to the procedure scalar handler. Gap and geometry
 * changes re-announce whichever entered scalar is active, and the head-alignment members keep a
 * slot position and date on the current geometry.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using Resources = CalroVex.CommonComponents.InstrumentAR.Properties.Resources;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Motor part of the instrument control, built on ArControlBase with its own scalar bucket. The
    /// same object serves the plain motor interface, the background interface and the
    /// head-alignment interface.
    /// </summary>
    internal class ArMotorControl : ArControlBase, IArMotorControl, IArMotorControlBackground, IArMotorControlHeadAlignment
    {
        /// <summary>
        /// Pairs a motor command with the display title that ShowErrorMessage uses when that
        /// command fails.
        /// </summary>
        private struct CommandTitle
        {
            public readonly MotorControlCommand Command;
            public readonly string Title;

            public CommandTitle(MotorControlCommand command, string title)
            {
                Command = command;
                Title = title;
            }
        }

        #region Fields...

        /// <summary>
        /// Filled by the static constructor. A command with no entry, such as SetCounterRotation,
        /// gets an empty title in ShowErrorMessage.
        /// </summary>
        private static readonly CommandTitle[] CommandTitles;
        /// <summary>
        /// Identifies this control's scalar bucket and is passed to the base constructor.
        /// </summary>
        private static readonly Guid MotorBucketGuid = new Guid("9B471987-CB27-4F04-B14E-CFF58F7C2541");
        /// <summary>
        /// SetPoint ids receive values polled by the refresh definitions. Entered ids hold the
        /// values the parameterless Set* helpers read and send. Each OrXEntered id holds an int
        /// selector: 0 picks the motor unit, a nonzero value picks the derived unit, and for
        /// displacement 1 is strain while any other nonzero value is percent strain.
        /// </summary>
        private static readonly Guid TorqueSetPointId = ARScalarIds.ARTorqueSetPoint;
        private static readonly Guid CurrentTorqueId = ARScalarIds.ARTorque;
        private static readonly Guid TorqueEnteredId = ARScalarIds.ARTorqueEntered;
        private static readonly Guid StressEnteredId = ARScalarIds.ARStressEntered;
        private static readonly Guid TorqueOrStressEnteredId = ARScalarIds.ARTorqueOrStressEntered;
        private static readonly Guid CurrentVelocityId = ARScalarIds.ARVelocity;
        private static readonly Guid VelocityEnteredId = ARScalarIds.ARVelocityEntered;
        private static readonly Guid ShearRateEnteredId = ARScalarIds.ARShearRateEntered;
        private static readonly Guid VelocityOrShearRateEnteredId = ARScalarIds.ARVelocityOrShearRateEntered;
        private static readonly Guid VelocitySetPointId = ARScalarIds.ARVelocitySetPoint;
        private static readonly Guid CurrentDisplacementId = ARScalarIds.ARDisplacement;
        private static readonly Guid DisplacementSetPointId = ARScalarIds.ARDisplacementSetPoint;
        private static readonly Guid DisplacementEnteredId = ARScalarIds.ARDisplacementEntered;
        private static readonly Guid StrainEnteredId = ARScalarIds.ARStrainEntered;
        private static readonly Guid StrainPercentEnteredId = ARScalarIds.ARStrainPercentEntered;
        private static readonly Guid DisplacementOrStrainEnteredId = ARScalarIds.ARDisplacementOrStrainEntered;
        private static readonly Guid MotorModeId = ARScalarIds.ARMotorMode;
        private static readonly Guid MotorModeEnteredId = ARScalarIds.ARMotorModeEntered;
        private static readonly Guid BearingModeId = ARScalarIds.BearingMode;
        private static readonly Guid BearingModeEnteredId = ARScalarIds.BearingModeEntered;
        private static readonly Guid MotorStateId = ARScalarIds.ARMotorState;
        /// <summary>
        /// Each definition maps one comms query to one scalar id. They are built once in the static
        /// constructor and registered for background refresh in initScalars.
        /// </summary>
        private static readonly RefreshValueDefinition LocalCurrentTorqueValueDefinition;
        private static readonly RefreshValueDefinition LocalCurrentTorqueSetPointDefinition;
        private static readonly RefreshValueDefinition LocalCurrentVelocityValueDefinition;
        private static readonly RefreshValueDefinition LocalCurrentVelocitySetPointDefinition;
        private static readonly RefreshValueDefinition LocalCurrentDisplacementValueDefinition;
        private static readonly RefreshValueDefinition LocalCurrentDisplacementSetPointValueDefinition;
        private static readonly RefreshValueDefinition LocalMotorModeValueDefinition;
        private static readonly RefreshValueDefinition LocalBearingModeValueDefinition;
        private static readonly RefreshValueDefinition MotorStateValueDefinition;

        /// <summary>
        /// Mirrors bit 0x0002 of the polled motor state. ScalarsChanged sets it through the
        /// SpindleLocked property, so change notifications fire.
        /// </summary>
        private bool _spindleLocked;
        /// <summary>
        /// The motor mode to restore when ClampSpindle unclamps. Clamping from an unlocked spindle
        /// records it, and a successful unclamp resets it to Auto.
        /// </summary>
        private MotorMode _previousMotorMode = MotorMode.Auto;

        #endregion Fields...

        #region Constructor...

        /// <summary>
        /// initScalars runs before GapChanged is subscribed, so the gap handler cannot run before
        /// the selector scalars it reads have been added.
        /// </summary>
        public ArMotorControl(ArInstrument instrument)
            : base(instrument, MotorBucketGuid)
        {
            CheckInstrumentOnline(Properties.ExceptionResources.ArMotorControl_ArMotorControl_motor);
            initScalars();
            instrument.GapControl.GapChanged += GapControlGapChanged;
        }

        #endregion Constructor...

        #region Properties...

        /// <summary>
        /// Static accessors that expose the refresh definitions to other code without exposing the
        /// backing fields for assignment.
        /// </summary>
        public static RefreshValueDefinition CurrentTorqueValueDefinition => LocalCurrentTorqueValueDefinition;

        public static RefreshValueDefinition CurrentTorqueSetPointDefinition => LocalCurrentTorqueSetPointDefinition;

        public static RefreshValueDefinition CurrentVelocityValueDefinition => LocalCurrentVelocityValueDefinition;

        public static RefreshValueDefinition CurrentVelocitySetPointDefinition => LocalCurrentVelocitySetPointDefinition;

        public static RefreshValueDefinition CurrentDisplacementValueDefinition => LocalCurrentDisplacementValueDefinition;

        public static RefreshValueDefinition CurrentDisplacementSetPointValueDefinition => LocalCurrentDisplacementSetPointValueDefinition;
        public static RefreshValueDefinition MotorModeValueDefinition => LocalMotorModeValueDefinition;
        public static RefreshValueDefinition BearingModeValueDefinition => LocalBearingModeValueDefinition;

        /// <summary>
        /// The setter raises SpindleLockedChanged only when the value actually changes, so repeated
        /// polls of the same motor state stay silent.
        /// </summary>
        public bool SpindleLocked
        {
            get
            {
                return _spindleLocked;
            }

            set
            {
                if (_spindleLocked != value)
                {
                    _spindleLocked = value;
                    OnSpindleLockedChanged();
                }
            }
        }

        /// <summary>
        /// These read cached bucket values that the background refresh keeps current; they do not
        /// query the device.
        /// </summary>
        public double CurrentTorque => GetDouble(CurrentTorqueId);
        public double CurrentVelocity => GetDouble(CurrentVelocityId);
        public double CurrentDisplacement => GetDouble(CurrentDisplacementId);

        #endregion Properties...

        #region IArMotorControl Members...

        public event EventHandler SpindleLockedChanged;

        /// <summary>
        /// Raised by OnMotorCommandSent after a range-checked torque, velocity or displacement
        /// command has been sent without error.
        /// </summary>
        public event EventHandler MotorCommandSent;

        /// <summary>
        /// Fire-and-forget: each call starts a new thread and returns at once, and nothing is done
        /// while the instrument is offline. Failures are shown from the worker thread, not
        /// returned. The value passed is 0, so for SetMotorMode or SetBearingMode this overload
        /// sends the enum member whose value is 0.
        /// </summary>
        public void DoCommand(MotorControlCommand command)
        {
            CheckParameter.ForNull(Instrument, null);
            if (Instrument.IsOnline)
            {
                Thread motorCommand = new Thread(ProcessDoCommand) { Name = "AR motor command" };
                motorCommand.Start(new MotorControlCommandSettings(command, 0));
            }
        }

        /// <summary>
        /// Executed a command to the instrument that requires a double value parameter.
        /// </summary>
        /// <param name="command">The motor command to execute.</param>
        /// <param name="value">The double value that the command requires.</param>
        public void DoCommand(MotorControlCommand command, double value)
        {
            // The value matters only for SetMotorMode and SetBearingMode, where it is cast to the
            // enum; for example, DoCommand(SetMotorMode, (double)MotorMode.Auto). The torque,
            // velocity and displacement commands ignore it and read the entered scalars instead.
            CheckParameter.ForNull(Instrument, null);
            if (Instrument.IsOnline)
            {
                Thread motorCommand = new Thread(ProcessDoCommand) { Name = "AR motor command" };
                motorCommand.Start(new MotorControlCommandSettings(command, value));
            }
        }

        /// <summary>
        /// ZeroTorque only sets torque to 0, and ZeroTorqueWaitVelocity also waits for the speed to
        /// settle. ZeroVelocity stops through Auto mode and then zeroes torque, while
        /// ZeroVelocityOnly leaves torque alone. ToggleClampSpindle flips the clamp, and
        /// ClampSpindle always takes the clamp path. Any other value returns NoError without
        /// sending anything.
        /// </summary>
        public ActualCommsError StopSpindle(StopSpindleCommand command, CommsRequestFlags flags = CommsRequestFlags.None)
        {
            ActualCommsError err = ActualCommsError.NoError;
            switch (command)
            {
                case StopSpindleCommand.ZeroTorque:
                    err = StopSpindleZeroTorque(flags, false);
                    break;

                case StopSpindleCommand.ZeroTorqueWaitVelocity:
                    err = StopSpindleZeroTorque(flags, true);
                    break;

                case StopSpindleCommand.ZeroVelocity:
                    err = StopSpindleZeroVelocity(flags);
                    break;

                case StopSpindleCommand.ZeroVelocityOnly:
                    err = StopSpindleZeroVelocity(flags, false);
                    break;

                case StopSpindleCommand.ToggleClampSpindle:
                    err = ClampSpindle(flags);
                    break;

                case StopSpindleCommand.ClampSpindle:
                    err = ClampSpindle(flags, false);
                    break;
            }

            return err;
        }

        /// <summary>
        /// Writes the motor-mode configuration parameter as the enum's int value.
        /// </summary>
        public ActualCommsError SendMotorMode(MotorMode motorMode, CommsRequestFlags flags = CommsRequestFlags.None)
        {
            CheckParameter.ForNull(Instrument, null);
            return Instrument.SendNewCnfValue(ConfigurationParameterConstant.MotorMode, (int)motorMode, flags);
        }

        /// <summary>
        /// Reads the current mode first so the caller can restore it later. If that read fails, no
        /// new mode is sent and the read error is returned.
        /// </summary>
        public ActualCommsError SendMotorModeAndRememberLast(MotorMode motorMode, out MotorMode oldMotorMode)
        {
            ActualCommsError err = ReadMotorMode(out oldMotorMode);
            if (err.IsNoError)
            {
                err = SendMotorMode(motorMode, CommsRequestFlags.None);
            }

            return err;
        }

        /// <summary>
        /// This is a synchronous, port-locked query. The out value is extracted even when the
        /// request failed, so callers should check the returned error before using it.
        /// </summary>
        public ActualCommsError ReadTorque(out double torque)
        {
            CommsValueRequest req = new CommsValueRequest("READ TORQUE", CommsRequestFlags.LockPort, Instrument);
            ActualCommsError err = req.Request();
            torque = req.ExtractDoubleRequestValue(err);
            return err;
        }

        /// <summary>
        /// Sends the raw value with no range check; the parameterless SetTorque is the one that
        /// validates the entered value first.
        /// </summary>
        public ActualCommsError SetTorque(double value, CommsRequestFlags flags = CommsRequestFlags.None)
        {
            CheckParameter.ForNull(Instrument, null);
            return Instrument.Comms.SendNewValue("SET TORQUE", value, flags);
        }

        public ActualCommsError ReadVelocity(out double velocity)
        {
            CommsValueRequest req = new CommsValueRequest("READ SPEED", CommsRequestFlags.LockPort, Instrument);
            ActualCommsError err = req.Request();
            velocity = req.ExtractDoubleRequestValue(err);
            return err;
        }

        /// <summary>
        /// Returns the speed set point rather than the measured speed that ReadVelocity returns.
        /// </summary>
        public ActualCommsError ReadSetVelocity(out double velocity)
        {
            CommsValueRequest req = new CommsValueRequest("READ SETSPEED", CommsRequestFlags.LockPort, Instrument);
            ActualCommsError err = req.Request();
            velocity = req.ExtractDoubleRequestValue(err);
            return err;
        }

        public ActualCommsError SetVelocity(double value, CommsRequestFlags flags = CommsRequestFlags.None)
        {
            CheckParameter.ForNull(Instrument, null);
            return Instrument.Comms.SendNewValue("SET SPEED", value, flags);
        }

        public ActualCommsError ZeroDisplacement()
        {
            CheckParameter.ForNull(Instrument, null);
            return Instrument.SendCommsRequest("DISPZERO", CommsRequestFlags.LockPort);
        }

        public ActualCommsError ReadDisplacement(out double displacement)
        {
            CommsValueRequest req = new CommsValueRequest("READ DISP", CommsRequestFlags.LockPort, Instrument);
            ActualCommsError err = req.Request();
            displacement = req.ExtractDoubleRequestValue(err);
            return err;
        }

        /// <summary>
        /// Displacement is commanded as a step position, and the background refresh reads it back
        /// into DisplacementSetPointId.
        /// </summary>
        public ActualCommsError SetDisplacement(double value, CommsRequestFlags flags = CommsRequestFlags.None)
        {
            CheckParameter.ForNull(Instrument, null);
            return Instrument.Comms.SendNewValue("SET STEPPOS", value, flags);
        }

        /// <summary>
        /// A new geometry changes how stress, shear rate and strain map to motor units, so the
        /// active entered scalars are re-announced and their displays recompute.
        /// </summary>
        public override void OnSelectedGeometryChanged()
        {
            UpdateValues();
        }

        /// <summary>
        /// Sends the reset only when the conditioning options ask for it; otherwise it returns
        /// NoError.
        /// </summary>
        public ActualCommsError ResetNormalForceIfRequired()
        {
            CheckParameter.ForNull(Instrument, null);
            ActualCommsError err = ActualCommsError.NoError;

            if (Instrument.ExperimentOptionsInternal.ConditioningOptions.ZeroNormalForceBeforeRun)
            {
                err = ResetNormalForce();
            }

            return err;
        }

        /// <summary>
        /// mode stays Unknown when the instrument does not support bearing mode or when the read
        /// fails; in the unsupported case the result is NoError.
        /// </summary>
        public ActualCommsError ReadBearingMode(out BearingMode mode)
        {
            CheckParameter.ForNull(Instrument, null);

            mode = BearingMode.Unknown;
            ActualCommsError err = ActualCommsError.NoError;

            if (Instrument.SupportsBearingMode)
            {
                int modeInt;
                err = Instrument.ReadCnfValue(ConfigurationParameterConstant.BearingMode, CommsRequestFlags.LockPort, out modeInt);
                if (err.IsNoError)
                {
                    mode = (BearingMode)modeInt;
                }
            }

            return err;
        }

        /// <summary>
        /// Unknown is never sent, and in that case the method returns NoError without touching the
        /// device.
        /// </summary>
        public ActualCommsError SendBearingMode(BearingMode mode, CommsRequestFlags flags)
        {
            CheckParameter.ForNull(Instrument, null);

            ActualCommsError err = ActualCommsError.NoError;

            if (Instrument.SupportsBearingMode && mode != BearingMode.Unknown)
            {
                err = Instrument.SendNewCnfValue(ConfigurationParameterConstant.BearingMode, (int)mode, flags);
            }

            return err;
        }

        /// <summary>
        /// Unlike ScalarsChanged, this copies every set point into its entered scalar without
        /// checking whether anything changed, and it notifies the step handler for each one.
        /// </summary>
        public void ForceUpdate()
        {
            CopyValue(TorqueSetPointId, TorqueEnteredId);
            CopyValue(VelocitySetPointId, VelocityEnteredId);
            CopyValue(DisplacementSetPointId, DisplacementEnteredId);
            CopyValue(MotorModeId, MotorModeEnteredId);
            CopyValue(BearingModeId, BearingModeEnteredId);
        }

        #endregion IArMotorControl Members...

        /// <summary>
        /// The delegate is copied to a local so that an unsubscribe between the check and the call
        /// cannot leave it null.
        /// </summary>
        public void OnMotorCommandSent()
        {
            EventHandler eh = MotorCommandSent;
            eh?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads the same motor state word that MotorStateValueDefinition polls. Bit 0x0001 gives
        /// this result, while bit 0x0002 gives SpindleLocked elsewhere; the result stays false on
        /// error.
        /// </summary>
        public ActualCommsError ReadMotorControlState(out bool isSpeedOrPositionControl)
        {
            isSpeedOrPositionControl = false;
            CheckParameter.ForNull(Instrument, null);

            CommsValueRequest motorControlState = new CommsValueRequest("UNIRD 655360", CommsRequestFlags.LockPort, Instrument);

            ActualCommsError err = motorControlState.Request();
            if (err.IsNoError)
            {
                isSpeedOrPositionControl = ((motorControlState.ExtractIntRequestValue(err) & 0x0001) != 0);
            }

            return err;
        }

        #region Internal methods...

        /// <summary>
        /// Instruments that support instrument states are sent to the bearing home state. The
        /// others move to the default oscillatory map slot with GOTOSLOT.
        /// </summary>
        internal ActualCommsError GoToDefaultMotorPosition()
        {
            CheckParameter.ForNull(Instrument, null);

            if (Instrument.SupportsInstrumentState)
            {
                return Instrument.SetState(DhrInstrumentState.BearingHomePosition);
            }

            return Instrument.SendNewValue("GOTOSLOT", Instrument.DefaultOscillatoryMapSlotNumber, CommsRequestFlags.None);
        }

        #endregion Internal methods...

        #region Protected methods...

        /// <summary>
        /// Set point and entered scalars start as NaN, while the selector and microscope scalars
        /// are added without a default. The change handler is subscribed only after every bucket
        /// and refresh is registered.
        /// </summary>
        protected override void initScalars()
        {
            base.initScalars();

            // The "normal" motor scalars.
            base.AddBucket(TorqueSetPointId, double.NaN);
            base.AddBucket(VelocitySetPointId, double.NaN);

            // Torque or stress scalars:
            base.AddBucket(TorqueOrStressEnteredId);
            base.AddBucket(DisplacementSetPointId, double.NaN);

            // Torque, normal force and stress scalars:
            base.AddBucket(TorqueEnteredId, double.NaN);
            base.AddBucket(StressEnteredId, double.NaN);

            // Velocity and displacement scalars;
            base.AddBucket(VelocityEnteredId, double.NaN);
            base.AddBucket(ShearRateEnteredId, double.NaN);
            base.AddBucket(DisplacementEnteredId, double.NaN);

            // Velocity, displacement, strain scalars:
            base.AddBucket(StrainEnteredId, double.NaN);
            base.AddBucket(StrainPercentEnteredId, double.NaN);

            // Scalars derived from Torque, velocity, and displacement:
            base.AddBucket(VelocityOrShearRateEnteredId);
            base.AddBucket(DisplacementOrStrainEnteredId);

            // Microscope scalars:
            base.AddBucket(ARScalarIds.ArMicroscopeCounterRotationRatio);
            base.AddBucket(ARScalarIds.ArMicroscopeCounterRotationRatioEntered);

            // Add background refresh definitions:-
            AddBackgroundRefresh(LocalCurrentTorqueValueDefinition);
            AddBackgroundRefresh(LocalCurrentTorqueSetPointDefinition);
            AddBackgroundRefresh(LocalCurrentVelocityValueDefinition);
            AddBackgroundRefresh(LocalCurrentVelocitySetPointDefinition);
            AddBackgroundRefresh(LocalCurrentDisplacementValueDefinition);
            AddBackgroundRefresh(LocalCurrentDisplacementSetPointValueDefinition);
            AddBackgroundRefresh(LocalMotorModeValueDefinition);
            AddBackgroundRefresh(LocalBearingModeValueDefinition);
            AddBackgroundRefresh(MotorStateValueDefinition);

            Bucket.Events.OnChanged += ScalarsChanged;
        }

        /// <summary>
        /// Polls READ SPEED into the status pool's current-value scalar until it reaches 0 within
        /// the configured velocity tolerance. The user may override the wait, and
        /// StopSpindleZeroVelocity treats that override as success.
        /// </summary>
        public ActualCommsError WaitForZeroVelocity()
        {
            CheckParameter.ForNull(Instrument, null);
            ActualCommsError err;

            ScalarCommsRequest req = new ScalarCommsRequest("READ SPEED", CommsRequestFlags.LockPort, Instrument, 1)
            {
                ScalarId = ScalarIds.StatusCurrentValue,
                Scalars = Instrument.StatusScalarPool.MainBucket
            };

            WaitValueRequiredFixed waitInfo = new WaitValueRequiredFixed(req, 0)
            {
                Tolerance = Instrument.ExperimentOptionsInternal.ConditioningOptions.VelocityWaitTolerance
            };
            using (WaitValueHandler handler = new WaitValueHandler(waitInfo, Resources.WaitingForZeroVelocity, AllowUserOverride.Yes, Instrument))
            {
                handler.WaitEvenIfInTolerance = false;
                err = handler.Wait();
            }

            return err;
        }

        #endregion Protected methods...

        #region Private methods...

        /// <summary>
        /// Runs on the thread started by DoCommand. Any exception is caught and reported as a
        /// notification so it does not escape the thread, and comms errors returned by the helpers
        /// are shown through ShowErrorMessage.
        /// </summary>
        private void ProcessDoCommand(object parameter)
        {
            try
            {
                CheckParameter.ForNull(Instrument, null);
                Instrument.Comms.ClearLastError();

                MotorControlCommandSettings settings = (MotorControlCommandSettings)parameter;
                CheckParameter.ForNull(settings, null);

                ActualCommsError err = ActualCommsError.NoError;
                switch (settings.Command)
                {
                    case MotorControlCommand.StopRotation:
                        err = StopSpindle(StopSpindleCommand.ZeroVelocity, CommsRequestFlags.None);
                        break;

                    case MotorControlCommand.SetTorque:
                        err = SetTorque();
                        break;

                    case MotorControlCommand.SetDisplacement:
                        err = SetDisplacement();
                        break;

                    case MotorControlCommand.SetVelocity:
                        err = SetVelocity();
                        break;

                    case MotorControlCommand.ZeroNormalForce:
                        err = ResetNormalForce();
                        break;

                    case MotorControlCommand.ToggleClampSpindle:
                        err = ClampSpindle(CommsRequestFlags.None);
                        break;

                    case MotorControlCommand.SetMotorMode:
                        err = SendMotorMode((MotorMode)settings.Value, CommsRequestFlags.None);
                        break;

                    case MotorControlCommand.ZeroDisplacement:
                        err = ZeroDisplacement();
                        break;

                    case MotorControlCommand.SetBearingMode:
                        err = SendBearingMode((BearingMode)settings.Value, CommsRequestFlags.None);
                        break;

                    // The manual-oscillation helpers return nothing, so err stays NoError for
                    // these commands. PerformManualOscillation does nothing here.
                    case MotorControlCommand.StartManualOscillation:
                        StartManualOscillation();
                        break;

                    case MotorControlCommand.EndManualOscillation:
                        EndManualOscillation();
                        break;

                    case MotorControlCommand.PerformManualOscillation:
                        break;

                    case MotorControlCommand.GoToDefaultMotorPosition:
                        err = GoToDefaultMotorPosition();
                        break;

                    case MotorControlCommand.GoToHeadAlignmentPosition:
                        err = GoToHeadAlignmentPosition();
                        break;

                    case MotorControlCommand.SetCounterRotation:
                        err = SetCounterRotation();
                        break;
                }

                // Notify if there were any issues with the last command.
                if (!err.IsNoError)
                {
                    ShowErrorMessage(err, settings.Command);
                }
            }
            catch (Exception ex)
            {
                // The command name falls back to an empty string when settings is null.
                MotorControlCommandSettings settings = (MotorControlCommandSettings)parameter;
                string message = string.Format(Resources.MotorDoCommandFailed, settings?.Command.ToString() ?? string.Empty);
                MainAppNotify.NotifyDialog(NotificationLevel.Level9_Issue_Crash_Unexpected_CH_NH, 35207, message, ex, true, false);
            }
        }

        /// <summary>
        /// A selector of 0 sends the entered displacement as it is. A selector of 1 converts strain
        /// and any other value converts percent strain, both using the current gap. The range check
        /// applies to the entered unit, not the converted one. For example, with selector 2 and an
        /// entered value of 5, PercentStrainToDisplacement(5, gap) is sent only if 5 is within
        /// range for StrainPercentEnteredId.
        /// </summary>
        private ActualCommsError SetDisplacement()
        {
            CheckParameter.ForNull(Instrument, null);

            ActualCommsError err;
            double displacement;
            if (GetInt(DisplacementOrStrainEnteredId) == 0)
            {
                displacement = GetDouble(DisplacementEnteredId);
                err = CheckValueInRange(displacement, DisplacementEnteredId);
            }
            else if (GetInt(DisplacementOrStrainEnteredId) == 1)
            {
                double strain = GetDouble(StrainEnteredId);
                displacement = Instrument.StrainToDisplacement(strain, Instrument.GapControl.CurrentGap);
                err = CheckValueInRange(strain, StrainEnteredId);
            }
            else
            {
                double strain = GetDouble(StrainPercentEnteredId);
                displacement = Instrument.PercentStrainToDisplacement(strain, Instrument.GapControl.CurrentGap);
                err = CheckValueInRange(strain, StrainPercentEnteredId);
            }

            if (err.IsNoError)
            {
                err = SetDisplacement(displacement, CommsRequestFlags.None);
            }

            if (err.IsNoError)
            {
                OnMotorCommandSent();
            }

            return err;
        }

        /// <summary>
        /// A selector of 0 sends the entered torque, and any other value treats the entry as
        /// stress, converted with the current gap. The stress, not the resulting torque, is
        /// range-checked, and MotorCommandSent fires only after a successful send.
        /// </summary>
        private ActualCommsError SetTorque()
        {
            CheckParameter.ForNull(Instrument, null);

            ActualCommsError err;
            double torque;
            if (GetInt(TorqueOrStressEnteredId) == 0)
            {
                torque = GetDouble(TorqueEnteredId);
                err = CheckValueInRange(torque, TorqueEnteredId);
            }
            else
            {
                double stress = GetDouble(StressEnteredId);
                torque = Instrument.StressToTorque(stress, Instrument.GapControl.CurrentGap);
                err = CheckValueInRange(stress, StressEnteredId);
            }

            if (err.IsNoError)
            {
                err = SetTorque(torque, CommsRequestFlags.None);
            }

            if (err.IsNoError)
            {
                OnMotorCommandSent();
            }

            return err;
        }

        /// <summary>
        /// A selector of 0 sends the entered velocity, and any other value treats the entry as
        /// shear rate, converted with the current gap. The shear rate is what gets range-checked.
        /// </summary>
        private ActualCommsError SetVelocity()
        {
            CheckParameter.ForNull(Instrument, null);

            ActualCommsError err;
            double velocity;
            if (GetInt(VelocityOrShearRateEnteredId) == 0)
            {
                velocity = GetDouble(VelocityEnteredId);
                err = CheckValueInRange(velocity, VelocityEnteredId);
            }
            else
            {
                double shearRate = GetDouble(ShearRateEnteredId);
                velocity = Instrument.ShearRateToVelocity(shearRate, Instrument.GapControl.CurrentGap);
                err = CheckValueInRange(shearRate, ShearRateEnteredId);
            }

            if (err.IsNoError)
            {
                err = SetVelocity(velocity, CommsRequestFlags.None);
            }

            if (err.IsNoError)
            {
                OnMotorCommandSent();
            }

            return err;
        }

        /// <summary>
        /// Searches CommandTitles in order and uses the first match, or an empty title when none
        /// matches. The thread-safe display is needed because this runs on the DoCommand worker
        /// thread.
        /// </summary>
        private void ShowErrorMessage(ActualCommsError failReason, MotorControlCommand command)
        {
            string commandTitle = string.Empty;
            foreach (CommandTitle item in CommandTitles)
            {
                if (item.Command == command)
                {
                    commandTitle = item.Title;
                    break;
                }
            }

            ShowErrorThreadSafe(commandTitle, failReason);
        }

        /// <summary>
        /// Waiting happens only when the torque write succeeded and the caller asked for it.
        /// </summary>
        private ActualCommsError StopSpindleZeroTorque(CommsRequestFlags flags, bool waitForZeroVelocity)
        {
            ActualCommsError err = SetTorque(0, flags);
            if (err.IsNoError && waitForZeroVelocity)
            {
                err = WaitForZeroVelocity();
            }

            return err;
        }

        /// <summary>
        /// Switches to Auto and remembers the old mode, sets velocity to 0 and waits. Torque is
        /// then zeroed when requested and the wait either succeeded or was overridden. The old mode
        /// is restored even if the inner steps failed, but the restore's own error is discarded, so
        /// the result reflects the stop sequence. If the first mode switch fails, nothing else is
        /// sent.
        /// </summary>
        private ActualCommsError StopSpindleZeroVelocity(CommsRequestFlags flags, bool zeroTorque = true)
        {
            MotorMode oldMode;
            ActualCommsError err = SendMotorModeAndRememberLast(MotorMode.Auto, out oldMode);
            if (err.IsNoError)
            {
                err = SetVelocity(0, flags);
                if (err.IsNoError)
                {
                    err = WaitForZeroVelocity();

                    if (zeroTorque && (err.IsNoError || err.IsOverridden))
                    {
                        err = SetTorque(0, flags);
                    }
                }

                SendMotorMode(oldMode, flags);
            }

            return err;
        }

        /// <summary>
        /// Does nothing when the instrument cannot clamp. With toggleState set, an unlocked spindle
        /// is clamped and a locked one is unclamped by restoring _previousMotorMode and zeroing
        /// torque. With toggleState cleared, the clamp path is always taken, but the mode is
        /// remembered only when the spindle is unlocked, so re-clamping keeps the earlier saved
        /// mode. SpindleLocked itself changes only through the polled motor state.
        /// </summary>
        private ActualCommsError ClampSpindle(CommsRequestFlags flags, bool toggleState = true)
        {
            CheckParameter.ForNull(Instrument, null);
            ActualCommsError err = ActualCommsError.NoError;

            if (Instrument.CanClampSpindle)
            {
                if (!SpindleLocked || !toggleState)
                {
                    if (!SpindleLocked)
                    {
                        err = SendMotorModeAndRememberLast(MotorMode.Auto, out _previousMotorMode);
                    }

                    if (err.IsNoError)
                    {
                        if (Instrument.SupportsInstrumentState)
                        {
                            err = Instrument.SetState(DhrInstrumentState.BearingLock);
                        }
                        else
                        {
                            err = SetVelocity(0, flags);
                        }
                    }
                }
                else
                {
                    err = SendMotorMode(_previousMotorMode, flags);
                    if (err.IsNoError)
                    {
                        err = SetTorque(0, flags);
                        _previousMotorMode = MotorMode.Auto;
                    }
                }
            }

            return err;
        }

        /// <summary>
        /// The mode is cast from whatever int the read produced, even on error, so callers check
        /// the returned error first.
        /// </summary>
        private ActualCommsError ReadMotorMode(out MotorMode motorMode)
        {
            CheckParameter.ForNull(Instrument, null);

            int motorModeAsInt;
            ActualCommsError err = Instrument.ReadCnfValue(ConfigurationParameterConstant.MotorMode, CommsRequestFlags.None, out motorModeAsInt);
            motorMode = (MotorMode)motorModeAsInt;

            return err;
        }

        /// <summary>
        /// Reacts only to changes in this control's own bucket, and the copies it writes are
        /// grouped within one transaction on that bucket. For each changed scalar, a matching set
        /// point is mirrored into its entered scalar, the motor state updates SpindleLocked, and
        /// the change is forwarded to the control panel handler.
        /// </summary>
        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            ScalarBucket sb = sender as ScalarBucket;
            if (sb != null && sb == Bucket)
            {
                using (Transaction.On(sb))
                {
                    int motorState;

                    for (int i = 0; i < e.Count; i++)
                    {
                        ScalarChangedInBucketEventArgs chg = e[i] as ScalarChangedInBucketEventArgs;
                        if (chg != null)
                        {
                            bool copyMade = CopyValue(chg.Id, TorqueSetPointId, TorqueEnteredId);
                            if (CopyValue(chg.Id, VelocitySetPointId, VelocityEnteredId))
                            {
                                copyMade = true;
                            }

                            if (CopyValue(chg.Id, DisplacementSetPointId, DisplacementEnteredId))
                            {
                                copyMade = true;
                            }

                            if (CopyValue(chg.Id, MotorModeId, MotorModeEnteredId))
                            {
                                copyMade = true;
                            }

                            if (CopyValue(chg.Id, BearingModeId, BearingModeEnteredId))
                            {
                                copyMade = true;
                            }

                            if (chg.Id == MotorStateId)
                            {
                                motorState = GetInt(MotorStateId);
                                // For example, a motor state of 0x0003 has bit 0x0002 set, so the
                                // spindle counts as locked; 0x0001 counts as unlocked.
                                SpindleLocked = ((motorState & 0x0002) != 0);
                            }

                            CheckParameter.ForNull(Instrument, null);
                            Instrument.ProcedureScalarHandler.ControlPanelScalarChanged(Bucket, chg.Id);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies only when the changed id is this set point and the entered value differs from it.
        /// Because NaN never equals NaN, a NaN set point or entered value always counts as
        /// different. For example, an entered NaN and a set point of 5 causes a copy of 5. The
        /// return value tells the caller whether a copy was made.
        /// </summary>
        private bool CopyValue(Guid idChanged, Guid idSetPoint, Guid idEnteredValue)
        {
            CheckParameter.ForNull(Instrument, null);
            bool newCopyMade = false;

            if (idChanged == idSetPoint)
            {
                if (GetDouble(idEnteredValue) != GetDouble(idSetPoint))
                {
                    SetValue(idEnteredValue, GetDouble(idSetPoint));

                    StepScalarHandler tempHandler = new StepScalarHandler(Instrument.ProcedureScalarHandler);
                    tempHandler.ProcedureScalarChanged(Bucket, idSetPoint, 0);

                    newCopyMade = true;
                }
            }

            return newCopyMade;
        }

        /// <summary>
        /// The unconditional form that ForceUpdate uses: it copies and notifies even when the
        /// values already match.
        /// </summary>
        private void CopyValue(Guid idSetPoint, Guid idEnteredValue)
        {
            CheckParameter.ForNull(Instrument, null);

            SetValue(idEnteredValue, GetDouble(idSetPoint));

            StepScalarHandler tempHandler = new StepScalarHandler(Instrument.ProcedureScalarHandler);
            tempHandler.ProcedureScalarChanged(Bucket, idSetPoint, 0);
        }

        /// <summary>
        /// Announces only the entered scalar that each selector picks. For torque and velocity,
        /// only a selector of 1 picks the derived unit, and a displacement selector outside 0 to 2
        /// announces nothing.
        /// </summary>
        private void UpdateValues()
        {
            CheckParameter.ForNull(Instrument, null);

            // Forces the UI labels to gether with updated geo values;
            if (GetInt(TorqueOrStressEnteredId) == 1)
            {
                Instrument.ProcedureScalarHandler.ControlPanelScalarChanged(Bucket, StressEnteredId);
            }
            else
            {
                Instrument.ProcedureScalarHandler.ControlPanelScalarChanged(Bucket, TorqueEnteredId);
            }

            if (Bucket[VelocityOrShearRateEnteredId].GetInt() == 1)
            {
                Instrument.ProcedureScalarHandler.ControlPanelScalarChanged(Bucket, ShearRateEnteredId);
            }
            else
            {
                Instrument.ProcedureScalarHandler.ControlPanelScalarChanged(Bucket, VelocityEnteredId);
            }

            if (Bucket[DisplacementOrStrainEnteredId].GetInt() == 0)
            {
                Instrument.ProcedureScalarHandler.ControlPanelScalarChanged(Bucket, DisplacementEnteredId);
            }
            else if (GetInt(DisplacementOrStrainEnteredId) == 1)
            {
                Instrument.ProcedureScalarHandler.ControlPanelScalarChanged(Bucket, StrainEnteredId);
            }
            else if (GetInt(DisplacementOrStrainEnteredId) == 2)
            {
                Instrument.ProcedureScalarHandler.ControlPanelScalarChanged(Bucket, StrainPercentEnteredId);
            }
        }

        /// <summary>
        /// Without a normal force transducer there is nothing to reset, so the method returns
        /// NoError.
        /// </summary>
        private ActualCommsError ResetNormalForce()
        {
            CheckParameter.ForNull(Instrument, null);

            if (Instrument.HasNormalForceTransducer)
            {
                return Instrument.SendCommsRequest("RESETNF", CommsRequestFlags.LockPort);
            }

            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Sent only to instruments with the Osp capability; the others get NoError and no request.
        /// </summary>
        internal ActualCommsError ResetStrainGauge()
        {
            CheckParameter.ForNull(Instrument, null);

            if (Instrument.Supports(InstrumentCapability.Osp))
            {
                return Instrument.SendCommsRequest("RESETSG", CommsRequestFlags.LockPort);
            }

            return ActualCommsError.NoError;
        }

        private void StartManualOscillation()
        {
            CheckParameter.ForNull(Instrument, null);
            Instrument.StartManualOscillation();
        }

        private void EndManualOscillation()
        {
            CheckParameter.ForNull(Instrument, null);
            Instrument.EndManualOscillation();
        }

        /// <summary>
        /// A new gap changes the stress, shear rate and strain conversions, so the active entered
        /// values are re-announced.
        /// </summary>
        private void GapControlGapChanged(object sender, GapChangedEventArgs e)
        {
            UpdateValues();
        }

        private void OnSpindleLockedChanged()
        {
            if (SpindleLockedChanged != null)
            {
                SpindleLockedChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Acts only when a microscope accessory is selected, passing the entered counter-rotation
        /// ratio and 1. With no accessories or no microscope it returns NoError, and a failure here
        /// is shown with an empty title because CommandTitles has no entry for it.
        /// </summary>
        private ActualCommsError SetCounterRotation()
        {
            CheckParameter.ForNull(Instrument, null);
            var err = ActualCommsError.NoError;

            var accs = Instrument.Accessories;
            if (accs != null)
            {
                // Check microscope is there...
                var microAccessory = accs.GetSelectedAccessory(ArAccessoryType.Microscope) as MicroscopeAccessory;
                if (microAccessory != null)
                {
                    err = microAccessory.SetCounterRotation(GetDouble(ARScalarIds.ArMicroscopeCounterRotationRatioEntered), 1);
                }
            }

            return err;
        }

        #endregion Private methods...

        #region Head alignment...

        /// <summary>
        /// Stored on the current geometry, with int.MinValue meaning that no position is set or
        /// that there is no geometry. Without a geometry the setter is ignored.
        /// </summary>
        public int HeadAlignmentPosition
        {
            get
            {
                return Instrument.CurrentGeometry != null
                    ? Instrument.CurrentGeometry.HeadAlignmentPosition
                    : int.MinValue;
            }
            set
            {
                if (Instrument.CurrentGeometry != null)
                {
                    Instrument.CurrentGeometry.HeadAlignmentPosition = value;
                }
            }
        }

        public bool IsHeadAlignmentPositionValid => HeadAlignmentPosition != int.MinValue;

        /// <summary>
        /// DateTime.MinValue means that no alignment date is set or that there is no geometry.
        /// </summary>
        public DateTime HeadAlignmentDate
        {
            get
            {
                return Instrument.CurrentGeometry != null
                    ? Instrument.CurrentGeometry.LastHeadAlignmentDate
                    : DateTime.MinValue;
            }

            set
            {
                if (Instrument.CurrentGeometry != null)
                {
                    Instrument.CurrentGeometry.LastHeadAlignmentDate = value;
                }
            }
        }

        /// <summary>
        /// Writes the "not set" sentinels back to the current geometry, which makes
        /// IsHeadAlignmentPositionValid false.
        /// </summary>
        public void ResetHeadAlignmentPosition()
        {
            HeadAlignmentPosition = int.MinValue;
            HeadAlignmentDate = DateTime.MinValue;
        }

        /// <summary>
        /// An invalid position returns NoError without moving anything. Otherwise the method sends
        /// GOTOSLOT, waits through a fixed WaitTimeHandler period of 5 that the user cannot
        /// override, and then locks the bearing. Each step runs only if the previous one succeeded.
        /// </summary>
        public ActualCommsError GoToHeadAlignmentPosition()
        {
            CheckParameter.ForNull(Instrument, null);
            if (IsHeadAlignmentPositionValid)
            {
                ActualCommsError err = Instrument.SendNewValue("GOTOSLOT", HeadAlignmentPosition, CommsRequestFlags.None);
                if (err.IsNoError)
                {
                    WaitTimeHandler waitHandler = new WaitTimeHandler(5, Resources.WaitingForHead, AllowUserOverride.No, Instrument);
                    err = waitHandler.Wait();
                }

                if (err.IsNoError)
                {
                    // until the bearing is set to what we like it to be... make sure motor can't be turned:
                    err = Instrument.SetState(DhrInstrumentState.BearingLock);
                }

                return err;
            }

            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Stores the slot number the instrument reports together with the local time, but only
        /// when the read succeeds.
        /// </summary>
        public ActualCommsError ReadAndStoreHeadAlignmentPosition()
        {
            CheckParameter.ForNull(Instrument, null);

            CommsValueRequest req = new CommsValueRequest("READ SLOTNO", CommsRequestFlags.LockPort, Instrument);
            ActualCommsError err = req.Request();
            if (err.IsNoError)
            {
                HeadAlignmentPosition = req.GetIntReply().Value;

                HeadAlignmentDate = DateTime.Now;
            }

            return err;
        }

        #endregion Head alignment...

        #region Static methods/constructor...

        /// <summary>
        /// Every refresh definition is marked optional. The current-value reads use the
        /// two-argument constructor, while the set points, modes and motor state use the form with
        /// the extra arguments 1 and false.
        /// </summary>
        static ArMotorControl()
        {
            LocalCurrentTorqueValueDefinition = new RefreshValueDefinition("READ TORQUE", CurrentTorqueId)
            { IsOptionalValue = true };

            LocalCurrentTorqueSetPointDefinition = new RefreshValueDefinition("READ SETTORQUE", TorqueSetPointId, 1, false)
            { IsOptionalValue = true };

            LocalCurrentVelocityValueDefinition = new RefreshValueDefinition("READ SPEED", CurrentVelocityId)
            { IsOptionalValue = true };

            LocalCurrentVelocitySetPointDefinition = new RefreshValueDefinition("READ SETSPEED", VelocitySetPointId, 1, false)
            { IsOptionalValue = true };

            LocalCurrentDisplacementValueDefinition = new RefreshValueDefinition("READ DISP", CurrentDisplacementId)
            { IsOptionalValue = true };

            LocalCurrentDisplacementSetPointValueDefinition = new RefreshValueDefinition("READ SETSTEPPOS", DisplacementSetPointId, 1, false)
            { IsOptionalValue = true };

            LocalMotorModeValueDefinition = new RefreshValueDefinition("CNFRD 12", MotorModeId, 1, false) { IsOptionalValue = true };
            LocalBearingModeValueDefinition = new RefreshValueDefinition("CNFRD 21", BearingModeId, 1, false) { IsOptionalValue = true };

            MotorStateValueDefinition = new RefreshValueDefinition("UNIRD 655360", MotorStateId, 1, false) { IsOptionalValue = true };

            // Used only by ShowErrorMessage; commands missing from this list produce an empty
            // error title.
            CommandTitles = new CommandTitle[]
                {
                    new CommandTitle(MotorControlCommand.StopRotation, Resources.StopRotationCommand),
                    new CommandTitle(MotorControlCommand.SetTorque, Resources.SetTorqueCommand),
                    new CommandTitle(MotorControlCommand.SetDisplacement, Resources.SetDisplacementCommand),
                    new CommandTitle(MotorControlCommand.SetVelocity, Resources.SetVelocityCommand),
                    new CommandTitle(MotorControlCommand.ZeroNormalForce, Resources.ZeroNormalForceCommand),
                    new CommandTitle(MotorControlCommand.ToggleClampSpindle, Resources.ClampSpindleCommand),
                    new CommandTitle(MotorControlCommand.SetMotorMode, Resources.SetMotorModeCommand),
                    new CommandTitle(MotorControlCommand.ZeroDisplacement, Resources.ZeroDisplacementCommand),
                    new CommandTitle(MotorControlCommand.SetBearingMode, Resources.SetBearingModeCommand),
                    new CommandTitle(MotorControlCommand.GoToDefaultMotorPosition, Resources.GoToDefaultMotorPositionCommand),
                    new CommandTitle(MotorControlCommand.GoToHeadAlignmentPosition, Resources.GoToHeadAlignmentPositionCommand),
                };
        }

        #endregion Static methods/constructor...
    }
}
