/*
 * Base for inertia calibrations. It runs a fixed oscillation, derives an inertia from the measured
 * torque, displacement and frequency, and keeps the previous and new values as double scalars.
 * PerformCalibration always finishes by calling EndCalibration and raising completion in
 * WaitingForAccept, whatever step failed. Accept then moves to Idle if there was no failure.
 * CalibrationComplete passes the new value to the subclass's StoreNewInertiaValue when values are
 * to be sent. Subclasses supply the title, the storing step and, through CheckInertia, the range
 * check.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    abstract class InertiaCalibrationHandler : CalibrationBase
    {
        private const string SettingsKey = "InertiaCalibration";

        private const ushort InertiaCalibrationFailedNotification = 32031;

        public abstract string Title { get; }

        public override int CalibrationTime => 30; // seconds

        public override string CalibrationSettingsKey => SettingsKey;

        /// <summary>
        /// Both values go through the scalar pool. With no pool the getter returns NaN and the
        /// setter does nothing.
        /// </summary>
        public double NewValue
        {
            get
            {
                return ScalarPool != null ? ScalarPool[NewValueId].GetDouble() : double.NaN;
            }
            set
            {
                if (ScalarPool != null)
                {
                    ScalarPool[NewValueId].SetNumericValue(value);
                }
            }
        }

        public double PreviousValue
        {
            get
            {
                return ScalarPool != null ? ScalarPool[PreviousValueId].GetDouble() : double.NaN;
            }
            set
            {
                if (ScalarPool != null)
                {
                    ScalarPool[PreviousValueId].SetNumericValue(value);
                }
            }
        }

        protected override CalibrationScalarDefinition[] IntScalarDefinitions => null;

        protected override CalibrationScalarDefinition[] DoubleScalarDefinitions
        {
            get
            {
                return DoubleScalars;
            }
        }

        #region ScalarIds for internal scalars

        static readonly Guid CalibrationTimeId = ARScalarIds.ARCalibrationTime;
        static readonly Guid PreviousValueId = ARScalarIds.ARInertiaPreviousValue;
        static readonly Guid NewValueId = ARScalarIds.ARInertiaNewValue;

        #endregion // ScalarIds for internal scalars

        #region CalibrationScalarDefinitions

        /// <summary>
        /// Previous and new inertia scalars. Initialize registers this array, and
        /// DoubleScalarDefinitions exposes the same array.
        /// </summary>
        static readonly CalibrationScalarDefinition[] DoubleScalars = new[]
        {
            new CalibrationScalarDefinition(PreviousValueId),
            new CalibrationScalarDefinition(NewValueId)
        };

        #endregion //CalibrationScalarDefinitions

        protected InertiaCalibrationHandler(IInstrumentAr instrument)
            : base(instrument)
        {
        }

        /// <summary>
        /// Adds the scalars, including the 30-second calibration time, before
        /// OnFinishInitializingScalars and ReadInitial run, and only then completes the base
        /// initialization.
        /// </summary>
        public override void Initialize()
        {
            AddScalars(DoubleScalars);
            AddScalar(CalibrationTimeId, CalibrationTime);

            OnFinishInitializingScalars();
            ReadInitial();
            base.Initialize();
        }

        /// <summary>
        /// Only a run with no fail reason moves to Idle. Otherwise this method does nothing.
        /// </summary>
        public override void Accept()
        {
            if (FailReason.IsNoError)
            {
                OnCalibrationCompleted(FailReason, CalibratingState.Idle);
            }
            // If the user has rejected the results, nothing more is required.
        }

        protected override ActualCommsError CalibrationComplete()
        {

            var failReason = ActualCommsError.NoError;
            // Storing is skipped when new values are not to be sent. Any store error is merged
            // with the base completion result by UpdateFailReason.
            if (ShouldSendNewValuesToInstrument )
            {
                failReason = StoreNewInertiaValue(NewValue);
            }

            return UpdateFailReason(base.CalibrationComplete(), failReason);
        }

        protected abstract ActualCommsError StoreNewInertiaValue(double inertia);

        protected override void PerformCalibration()
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            try
            {
                OnCalibrationStarted();

                // The start result is checked before the oscillation runs.
                failReason = StartCalibration(CommsRequestFlags.CloseInstrument);
                // Returning inside the try still runs the finally block. Every exit path therefore
                // ends the calibration and reports completion with the current failReason.
                if (!CheckContinue(failReason))
                {
                    return;
                }

                var oscillation = new ArStandaloneOscillationPoint(InstrumentLocal);
                // Results are read back from point index 0 as measured, not taken from these
                // requested arguments.
                failReason = oscillation.DoAmplitudeOscillationPoint(amplitude: 4.0e-3,
                    frequency: 30.0, oscillatoryTorque: 4.9e-3,
                     settleTime: 5.0, sampleTime: 5.0);

                if (!CheckContinue(failReason))
                {
                    return;
                }

                var frequency = oscillation.GetFrequency(0);
                var torque = oscillation.GetOscillatoryTorque(0);
                var displacement = oscillation.GetOscillatoryDisplacement(0);

                // A zero frequency or displacement would make CalculateInertia divide by zero, so
                // it is reported as a calibration failure instead.
                if (DoubleRange.IsValueZero(frequency) || DoubleRange.IsValueZero(displacement))
                {
                    failReason = new ActualCommsError(InertiaCalibrationFailedNotification,
                        Properties.Resources.InertiaCalibrationFailed, string.Empty);
                    return;
                }

                double calculatedInertia = CalculateInertia(torque, displacement, frequency);
                failReason = CheckInertia(calculatedInertia);
                if (failReason.IsNoError)
                {
                    // NewValue changes only when the check passes, so a rejected value leaves the
                    // scalar as it was.
                    NewValue = calculatedInertia;
                }
            }
            finally
            {
                failReason = UpdateFailReason(EndCalibration(), failReason);
                OnCalibrationCompleted(failReason, CalibratingState.WaitingForAccept);
            }
        }

        /// <summary>
        /// Inertia is torque divided by (4π² f² × displacement), i.e. torque over the squared
        /// angular frequency times displacement. Example: torque 4.9e-3, f 30 and displacement
        /// 4.0e-3 give 4.9e-3 / (39.48 × 900 × 4.0e-3) ≈ 3.45e-5.
        /// </summary>
        protected virtual double CalculateInertia(double torque, double displacement, double frequency) => torque / ( 4.0 * Math.PI * Math.PI * frequency * frequency * displacement);

        // Checks the inertia value -- overridable to do different range-checking on the instrument inertia
        // and geometry inertia.
        protected virtual ActualCommsError CheckInertia(double inertia)
        {
            return ActualCommsError.NoError;
        }

        protected ActualCommsError CheckInertia(double inertia, ushort notificationNumber, string errorMessage)
        {
            // Values at or below zero, as judged by DoubleRange, are rejected with the given
            // notification and message. No upper bound is applied here.
            if (DoubleRange.ValueLessThanOrEqual(inertia, 0.0))
            {
                return GetInvalidValueReason(inertia, ARVariableConstants.ARInertiaNewValue,
                    errorMessage, notificationNumber);
            }
            else
            {
                return ActualCommsError.NoError;
            }
        }

        protected override void Disconnect()
        {
        }
    }
}
