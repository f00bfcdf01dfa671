/*
 * Runs the sample-relaxation phase of a step. Perform optionally applies normal-force control,
 * lets a subclass bring the motor to rest, and then waits for up to the maximum relaxation time.
 * The wait can end early once both the normal force and the subclass's monitored motor reading
 * settle. ResumeAxialForceControl later re-applies normal force when relaxation had switched it
 * off. WaitForValue is the shared polling routine, and subclasses decide how the motor is zeroed
 * and which reading is watched.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.Rheology.AR.InstrumentAR.Interfaces;
using CalroVex.InstrumentARComms;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    internal abstract class OwchRelaxationHandler
    {
        private readonly double _maxRelaxationTimeSec;
        private readonly double _tolerance;
        private readonly bool _waitUntilMaxTimeOut;
        private readonly bool _maintainNormalForce;

        public OwchRelaxationHandler(double maxRelaxationTimeSec, double tolerance, bool waitUntilMaxTimeOut, bool maitainNormalForce)
        {
            _maxRelaxationTimeSec = maxRelaxationTimeSec;
            _tolerance = tolerance;
            _waitUntilMaxTimeOut = waitUntilMaxTimeOut;
            _maintainNormalForce = maitainNormalForce;
        }

        /// <summary>
        /// Returns at the first comms failure. The order is: normal force is applied, then the
        /// motor is zeroed, then the timed wait runs.
        /// </summary>
        public ActualCommsError Perform(ArInstrument instrument, INormalForceControlParameters normalForceParams, bool showTimeToGo)
        {
            ActualCommsError failReason = ActualCommsError.NoError;

            if (normalForceParams != null)
            {
                failReason = instrument.GapControlBackground.SendNormalForceControl(AutoTensionMode.SetNewForce, 
                    normalForceParams.TensionOrCompression, normalForceParams.NormalForce, normalForceParams.Tolerance, 
                    normalForceParams.GapChangeLimitDown, normalForceParams.GapChangeLimitUp, 
                    normalForceParams.Options, CommsRequestFlags.ApplyPlatformTemperatureAdjustment);
                if (!failReason.IsNoError)
                {
                    return failReason;
                }
            }

            // Subclass-specific. For example, the zero-velocity handler commands velocity 0.
            failReason = ZeroMotorValue(instrument);

            if (!failReason.IsNoError)
            {
                return failReason;
            }

            // The token expires at the maximum relaxation time, which bounds the background
            // polling even if the handler returns early.
            using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(_maxRelaxationTimeSec)))
            using (var ewh = new EventWaitHandle(false, EventResetMode.ManualReset))
            {
                var cancelToken = cts.Token;
                // When waiting until the time-out, no polling runs and the event is never set, so
                // the handler waits for the full duration.
                var waitForMotorTask = _waitUntilMaxTimeOut ?
                    Task.FromResult(ActualCommsError.NoError) :
                    WaitAsyn(instrument, normalForceParams, ewh, cancelToken);

                // The event is handed to the handler as Event1. WaitAsyn sets it once both
                // readings have settled.
                using (var waitHander = new WaitTimeHandler(_maxRelaxationTimeSec, "Sample relaxation", AllowUserOverride.No, instrument)
                {
                    Event1 = ewh,
                    ShowTimeToGo = showTimeToGo,
                    StatusUpdateRequired = StatusDisplaySettingsUpdates.None
                })
                {
                    waitHander.Wait();
                    // Cancelling stops the polling loops immediately, so the blocking .Result
                    // below returns promptly instead of waiting for the token to expire on its
                    // own.
                    cts.Cancel();

                    failReason = waitForMotorTask.Result;

                    // If normal force was applied only for relaxation, gap monitoring is switched
                    // off afterwards, leaving the gap where it is. This happens only when no error
                    // occurred.
                    return (failReason.IsNoError && normalForceParams != null && !_maintainNormalForce) ?
                        instrument.GapControlBackground.SendGapMonitorOff(GapMonitorOffSetting.LeaveGapValue) : failReason;
                }
            }
        }

        /// <summary>
        /// Does nothing when normal force was kept on through relaxation or was never requested.
        /// Otherwise it re-sends the force and waits for it to be reached, and the user may
        /// override that wait.
        /// </summary>
        public ActualCommsError ResumeAxialForceControl(ArInstrument instrument, INormalForceControlParameters normalForceParams)
        {
            if (_maintainNormalForce || normalForceParams == null)
            {
                return ActualCommsError.NoError;
            }

            var failReason = instrument.GapControlBackground.SendNormalForceControl(AutoTensionMode.SetNewForce,
                normalForceParams.TensionOrCompression, normalForceParams.NormalForce, normalForceParams.Tolerance,
                normalForceParams.GapChangeLimitDown, normalForceParams.GapChangeLimitUp,
                normalForceParams.Options);

            if (!failReason.IsNoError)
            {
                return failReason;
            }

            var waitForValueData = new WaitValueNormalForce(instrument, normalForceParams.NormalForce, normalForceParams.Tolerance);

            using (var waitForValue = new WaitValueHandler(waitForValueData, Resources.WaitingForNormalForce,
                AllowUserOverride.Yes, instrument))
            {
                return waitForValue.Wait();
            }
        }

        /// <summary>
        /// The normal-force wait and the subclass motor wait run concurrently. Both are awaited
        /// before the event is set.
        /// </summary>
        private async Task<ActualCommsError> WaitAsyn(ArInstrument instrument, INormalForceControlParameters normalForceParams,
            EventWaitHandle waitHandle, CancellationToken cancellationToken)
        {
            var waitForNormalForceTask =
                Task.Run(() => normalForceParams == null ? ActualCommsError.NoError :
                                                           WaitForValue(instrument, "READ NF", normalForceParams.NormalForce,
                                                                        normalForceParams.Tolerance, cancellationToken));

            var waitForTargetMotorReadTask = WaitForMotorValueInTolerance(instrument, 0, _tolerance, cancellationToken);

            var waitForMotorFail = await waitForNormalForceTask;
            var waitForNormalForceFail = await waitForTargetMotorReadTask;
            waitHandle.Set();
            // A normal-force error takes precedence. Otherwise the motor wait's result is
            // returned.
            return waitForMotorFail.IsNoError ? waitForNormalForceFail : waitForMotorFail;
        }

        /// <summary>
        /// Polls the reading produced by the given command until it has stayed within tolerance of
        /// the target for more than 3 seconds in a row, or until cancellation.
        /// </summary>
        protected ActualCommsError WaitForValue(ArInstrument instrument, string command, double targetValue, double tolerance, CancellationToken cancellationToken)
        {
            var commsCommand = new InstrumentARComms.ScalarCommsRequest(command, CommsRequestFlags.ApplyPlatformTemperatureAdjustment, instrument)
            {
                ScalarId = CommonComponents.General.ScalarIds.StatusCurrentValue,
                Scalars = instrument.StatusScalarPool.MainBucket
            };

            var waitForValueDataTorque = new WaitValueRequiredFixed(commsCommand, targetValue)
            {
                Tolerance = tolerance
            };

            var failReason = ActualCommsError.NoError;
            // DateTime.MaxValue marks that the value is not currently inside tolerance.
            DateTime startTimeLimit = DateTime.MaxValue;
            var minTimeSpanInToleranceSec = 3;

            while (!cancellationToken.IsCancellationRequested)
            {
                failReason = waitForValueDataTorque.RequestValue();

                if (!failReason.IsNoError)
                {
                    return failReason;
                }

                if (waitForValueDataTorque.IsInTolerance())
                {
                    if (startTimeLimit == DateTime.MaxValue)
                    {
                        startTimeLimit = DateTime.UtcNow;
                    }
                    else if ((DateTime.UtcNow - startTimeLimit).TotalSeconds > minTimeSpanInToleranceSec)
                    {
                        // Success means the value stayed in tolerance continuously for longer than
                        // minTimeSpanInToleranceSec.
                        return failReason; 
                    }
                }
                else
                {
                    // Leaving tolerance restarts the 3-second requirement.
                    startTimeLimit = DateTime.MaxValue;
                }
            }

            // This point is reached only on cancellation, and failReason is then NoError, so a
            // time-out is not reported as a failure.
            return failReason;
        }

        protected abstract ActualCommsError ZeroMotorValue(ArInstrument instrument);

        protected abstract Task<ActualCommsError> WaitForMotorValueInTolerance(ArInstrument instrument, double targetValue, double tolerance, CancellationToken cancellationToken);
    }
}
