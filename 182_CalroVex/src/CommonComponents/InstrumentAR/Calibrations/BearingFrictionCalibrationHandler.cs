/*
 * Runs a bearing friction calibration for one rheology geometry on the instrument and decides when
 * that calibration is due. The constructor registers the previous and new friction scalars, and
 * seeds the previous one from the geometry. PerformCalibration wraps the measurement in started
 * and completed notifications and leaves the handler waiting for Accept. PerformCalibrationNested
 * runs the same measurement without those notifications. The measurement saves the instrument
 * settings it changes, spins the motor at Velocity for the calibration time and stores torque
 * divided by velocity as NewValue. It always restores the saved settings afterwards.
 * CalibrationComplete then writes NewValue back to the geometry when new values are to be sent.
 */
using System;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    internal class BearingFrictionCalibrationHandler : CalibrationBase, IBearingFrictionCalibrationHandler, IActivityHandler
    {
        private static readonly Guid CalibrationTimeId = ARScalarIds.ARCalibrationTime;
        private static readonly Guid PreviousValueId = ARScalarIds.ARBearingFrictionPreviousValue;
        private static readonly Guid NewValueId = ARScalarIds.BearingFriction;
        private const string SettingsKey = "BearingFrictionCalibration";
        /// <summary>
        /// A geometry whose last bearing friction calibration is more than this many days old is
        /// reported as Required.
        /// </summary>
        private const int DaysBetweenCalibrations = 90;

        /// <summary>
        /// Both double scalars are registered through AddScalars in the constructor and are also
        /// returned by DoubleScalarDefinitions.
        /// </summary>
        private static readonly CalibrationScalarDefinition[] DoubleScalars = new[]
        {
            new CalibrationScalarDefinition(PreviousValueId, null),
            new CalibrationScalarDefinition(NewValueId, null),
        };

        public BearingFrictionCalibrationHandler(int calibrationTime, double velocity, DoubleRange frictionRange, IInstrumentAr instrument, RheologyGeometry geometry)
            : base(instrument)
        {
            // The geometry is needed both for the CalibrationRequiredState checks and to seed
            // PreviousValue.
            CheckParameter.ForNull(geometry, null);

            LocalCalibrationTime = calibrationTime;
            Velocity = velocity;
            MinFriction = frictionRange.Min;
            MaxFriction = frictionRange.Max;
            Geometry = geometry;

            // All scalars are added before OnFinishInitializingScalars, and PreviousValue is only
            // written after that, through ScalarPool.
            AddScalars(DoubleScalars);
            AddScalar(CalibrationTimeId, calibrationTime);
            OnFinishInitializingScalars();

            ((SuperValue)ScalarPool[PreviousValueId]).SetValue(GeometryArHelper.GetBearingFriction(geometry));
        }

        public double Velocity { get; set; }
        public double MinFriction { get; set; }
        public double MaxFriction { get; set; }

        public override string CalibrationSettingsKey => SettingsKey;

        public RheologyGeometry Geometry { get; private set; }

        /// <summary>
        /// Backed by the NewValue scalar in ScalarPool, so whatever the measurement stores here is
        /// what CalibrationComplete writes to the geometry.
        /// </summary>
        public double NewValue
        {
            get => ((SuperValue)ScalarPool[NewValueId]).GetDouble();
            set => ((SuperValue)ScalarPool[NewValueId]).SetNumericValue(value);
        }

        /// <summary>
        /// Required when the geometry is not calibrated for bearing friction, or when the due date
        /// has passed. For example, a calibration 91 days ago is Required and one 89 days ago is
        /// Done.
        /// </summary>
        public override CalibrationRequiredState CalibrationRequiredState
        {
            get
            {
                CalibrationRequiredState answer = CalibrationRequiredState.Done;
                bool isCalibrated = GeometryArHelper.GetIsCalibrated(ArGeometryCalibrationState.BearingFriction, Geometry, InstrumentLocal);
                if (isCalibrated)
                {
                    DateTime lastCalibrated = GeometryArHelper.GetCalibrationDate(ArGeometryCalibrationState.BearingFriction, Geometry);
                    DateTime dueDate = lastCalibrated.AddDays(DaysBetweenCalibrations);
                    if (DateTime.Now > dueDate)
                    {
                        answer = CalibrationRequiredState.Required;
                    }
                }
                else
                {
                    answer = CalibrationRequiredState.Required;
                }

                return answer;
            }
        }

        public override string BeforeCalibrationText => Resources.PromptGeometryInertiaCalibrated;

        protected override CalibrationScalarDefinition[] IntScalarDefinitions => null;
        protected override CalibrationScalarDefinition[] DoubleScalarDefinitions => DoubleScalars;
        protected override string CalibrationName => "Friction";

        private int InitialBearingFrictionEnabled { get; set; }

        private MotorMode InitialMotorMode { get; set; }

        /// <summary>
        /// Moves from WaitingForAccept to Idle only when the last run stored no fail reason. A
        /// failed run stays where it is.
        /// </summary>
        public override void Accept()
        {
            if (FailReason.IsNoError)
            {
                OnCalibrationCompleted(ActualCommsError.NoError, CalibratingState.Idle);
            }
        }

        /// <summary>
        /// Runs the measurement and reset without OnCalibrationStarted or OnCalibrationCompleted,
        /// so the caller owns those notifications and any state change.
        /// </summary>
        public ActualCommsError PerformCalibrationNested()
        {
            return PerformCalibrationInternal();
        }

        /// <summary>
        /// The new friction is written to the geometry first and then copied into PreviousValue, so
        /// a later run shows it as the prior value.
        /// </summary>
        protected override ActualCommsError CalibrationComplete()
        {
            if (ShouldSendNewValuesToInstrument)
            {
                GeometryArHelper.SetBearingFriction(NewValue, Geometry, InstrumentLocal);
                ((SuperValue)ScalarPool[PreviousValueId]).SetValue(NewValue);
            }
            return base.CalibrationComplete();
        }

        /// <summary>
        /// The finally block reports completion even when the measurement throws, and it always
        /// ends in WaitingForAccept, whatever the result.
        /// </summary>
        protected override void PerformCalibration()
        {
            var failReason = ActualCommsError.NoError;
            try
            {
                OnCalibrationStarted();
                failReason = PerformCalibrationInternal();
            }
            finally
            {
                OnCalibrationCompleted(failReason, CalibratingState.WaitingForAccept);
            }
        }

        /// <summary>
        /// Each step runs only when CheckContinue accepts the result so far, so the first failure
        /// skips every later step. The finally block still restores the instrument.
        /// </summary>
        private ActualCommsError PerformCalibrationInternal()
        {
            var failReason = ActualCommsError.NoError;

            try
            {
                if (InstrumentLocal.GeometryOnlyRequiresMapDuringRun)
                {
                    failReason = InstrumentLocal.SendCommsRequest("MAPON");
                }

                if (CheckContinue(failReason))
                {
                    // The current BearingFriction configuration value is saved so ResetInstrument
                    // can write it back.
                    failReason = InstrumentLocal.ReadCnfValue(ConfigurationParameterConstant.BearingFriction, CommsRequestFlags.AddToDataStore, out var bearingFrictionEnabled);
                    InitialBearingFrictionEnabled = bearingFrictionEnabled;
                }
                if (CheckContinue(failReason))
                {
                    // The motor mode in effect before switching to Auto is saved so
                    // ResetInstrument can restore it.
                    failReason = InstrumentLocal.MotorControlInternal.SendMotorModeAndRememberLast(MotorMode.Auto, out var currentMode);
                    InitialMotorMode = currentMode;
                }
                if (CheckContinue(failReason))
                {
                    // The measurement runs with the BearingFriction configuration set to 0.
                    // ResetInstrument puts back the saved value.
                    failReason = InstrumentLocal.SendNewCnfValue(ConfigurationParameterConstant.BearingFriction, 0, CommsRequestFlags.AddToDataStore);
                }
                if (CheckContinue(failReason))
                {
                    failReason = InstrumentLocal.MotorControlInternal.SetVelocity(Velocity, CommsRequestFlags.AddToDataStore);
                }
                if (CheckContinue(failReason))
                {
                    failReason = InstrumentLocal.SendNewValue("QLEN", 10, CommsRequestFlags.AddToDataStore);
                }
                if (CheckContinue(failReason))
                {
                    WaitHandle[] events = { InstrumentLocal.UserAbortEvent };
                    // Waits CalibrationTime seconds, ended early by the user abort event. The wait
                    // result itself is not inspected, and the next CheckContinue decides whether
                    // to go on.
                    WaitHandle.WaitAny(events, CalibrationTime * 1000, false);
                }
                if (CheckContinue(failReason))
                {
                    failReason = InstrumentLocal.MotorControlInternal.ReadTorque(out var torque);
                    if (CheckContinue(failReason))
                    {
                        failReason = InstrumentLocal.MotorControlInternal.ReadVelocity(out var velocity);
                        if (CheckContinue(failReason))
                        {
                            // A zero velocity would make the division meaningless, so it is
                            // reported as an invalid velocity instead.
                            if (Math.Abs(velocity) > 0)
                            {
                                // Friction is torque per unit velocity. For example, a torque of
                                // 0.002 at velocity 4 gives 0.0005, which is kept only if it lies
                                // within MinFriction and MaxFriction, both inclusive.
                                double value = torque / velocity;
                                if (value >= MinFriction && value <= MaxFriction)
                                {
                                    NewValue = value;
                                }
                                else
                                {
                                    failReason = GetInvalidFrictionValueReason(value);
                                }
                            }
                            else
                            {
                                failReason = GetInvalidVelocityValueReason();
                            }
                        }
                    }
                }
            }
            finally
            {
                // A reset error replaces failReason only when the measurement succeeded, so an
                // earlier failure is the one reported.
                var resetResult = ResetInstrument();
                if (failReason.IsNoError)
                {
                    failReason = resetResult;
                }
            }

            return failReason;
        }

        protected override void OnCalibrationStarted()
        {
            base.OnCalibrationStarted();
            GeometryManager?.OnCalibrationStarted(Geometry);
        }

        protected override void OnCalibrationCompleted(ActualCommsError failReason, CalibratingState newState)
        {
            base.OnCalibrationCompleted(failReason, newState);
            // The GeometryManager is not notified when the handler is left WaitingForAccept, as it
            // is after PerformCalibration. It is notified on the Accept path.
            if (CalibratingState != CalibratingState.WaitingForAccept)
            {
                GeometryManager?.OnCalibrationCompleted(Geometry);
            }
        }

        protected override void Disconnect()
        {
            // This particular instrument action does not make use of an instrument property that needs cleaning up.
        }

        private static ActualCommsError GetInvalidFrictionValueReason(double friction)
        {
            // Builds the out-of-range error through the base helper, using error code 32000 and
            // the out-of-range message for the measured friction.
            return GetInvalidValueReason(friction, ARVariableConstants.BearingFriction, Resources.BearingFrictionValueOutOfRange, 32000);
        }

        private static ActualCommsError GetInvalidVelocityValueReason()
        {
            return new ActualCommsError(32001, Resources.BearingFrictionInvalidVelocity, string.Empty);
        }

        /// <summary>
        /// Every restore step is attempted even when an earlier one fails, so the instrument is put
        /// back as far as possible. The error returned is the last one that occurred.
        /// </summary>
        private ActualCommsError ResetInstrument()
        {
            var returnVal = ActualCommsError.NoError;

            var response = InstrumentLocal.SendNewCnfValue(ConfigurationParameterConstant.BearingFriction, InitialBearingFrictionEnabled, CommsRequestFlags.AddToDataStore);
            if (!response.IsNoError)
            {
                returnVal = response;
            }

            response = InstrumentLocal.SendMotorMode((int)InitialMotorMode);
            if (!response.IsNoError)
            {
                returnVal = response;
            }

            response = InstrumentLocal.SendNewValue("QLEN", 1, CommsRequestFlags.AddToDataStore);
            if (!response.IsNoError)
            {
                returnVal = response;
            }

            response = InstrumentLocal.MotorControlInternal.StopSpindle(StopSpindleCommand.ZeroVelocity);
            if (!response.IsNoError)
            {
                returnVal = response;
            }

            // Mirrors the MAPON request at the start of the measurement under the same condition.
            if (InstrumentLocal.GeometryOnlyRequiresMapDuringRun)
            {
                response = InstrumentLocal.SendCommsRequest("MAPOFF");
                if (!response.IsNoError)
                {
                    returnVal = response;
                }
            }

            return returnVal;
        }
    }
}
