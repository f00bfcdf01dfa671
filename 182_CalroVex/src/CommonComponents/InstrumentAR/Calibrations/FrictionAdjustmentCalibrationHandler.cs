using System;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>
    /// Runs a ten-minute slow rotation, logging torque and elapsed time once a second into a new
    /// results file, then stops the spindle and marks rotational mapping as required.
    /// </summary>
    class FrictionAdjustmentCalibrationHandler : CalibrationBase, ICalibrationWithResults
    {
        /// <summary>
        /// Length of the rotation in seconds; it is also the upper end of the progress counter, so
        /// 600 means 600 progress units and about 600 points.
        /// </summary>
        private const int TestTime = 600;
        private const string SettingsKey = "FrictionAdjustmentCalibration";
        private static readonly Guid ProgressId = ARScalarIds.ARProgress;

        #region Construction
        public FrictionAdjustmentCalibrationHandler(IInstrumentAr instrument, RheologyGeometry geometry)
            : base(instrument)
        {
            CheckParameter.ForNull(geometry, null);
            Geometry = geometry;
        }

        #endregion

        #region Interface Overrides
        public override string CalibrationSettingsKey
        {
            get { return SettingsKey; }
        }

        public RheologyGeometry Geometry
        {
            get;
            private set;
        }

        public override InstrumentGeneral.CalibrationRequiredState CalibrationRequiredState
        {
            get
            {
                // Calibration is only required when the geometry's bearing-friction state is not
                // already calibrated on this instrument.
                return (GeometryArHelper.GetIsCalibrated(ArGeometryCalibrationState.BearingFriction, Geometry, InstrumentLocal))
                           ? InstrumentGeneral.CalibrationRequiredState.Unchanged
                           : InstrumentGeneral.CalibrationRequiredState.Required;
            }
        }

        public ResultsFileAr ResultsFile { get; set; }

        protected override CalibrationScalarDefinition[] IntScalarDefinitions
        {
            get
            {
                return null;
            }
        }

        protected override CalibrationScalarDefinition[] DoubleScalarDefinitions
        {
            get
            {
                return null;
            }
        }

        protected override string CalibrationName
        {
            get
            {
                return "FrictionAdjustment";
            }
        }

        /// <summary>
        /// These events and method are called after Startup Scalar Finalization happens
        /// and after the first values are printed to the display.  This means that any
        /// scalar setup that has to happen BEFORE startup finalization should NOT happen
        /// in either or both of these events.
        /// </summary>
        public override void Initialize()
        {
            AddScalar(ProgressId);
            ((ValueList)ScalarPool[ProgressId]).Count = 2;
            // The progress scalar must be added and given two slots before the scalars are
            // finalized, otherwise the later SetValue calls on slots 0 and 1 have nowhere to
            // write.
            OnFinishInitializingScalars();
            ReadInitial();
            base.Initialize();
        }

        /// <summary>
        /// Cancel Calibration
        /// </summary>
        public override void Cancel()
        {
            CancelCalibration();
        }

        /// <summary>
        /// Accept the calibration
        /// </summary>
        public override void Accept()
        {
            // A running calibration is aborted first so that accepting never races with the worker
            // still adding points.
            if (IsCalibrating)
            {
                AbortRunningThread();
            }

            // let all pending threads complete, but do not
            // let more queue behind them.
            RequireAbort = false;

            // Completion is only signalled when no failure was recorded; otherwise the stored
            // failure is left for the user to see.
            if (FailReason.IsNoError)
            {
                OnCalibrationCompleted(ActualCommsError.NoError, CalibratingState.Idle);
            }
        }

        #endregion

        #region Protected Implementation

        protected override void PerformCalibration()
        {
            var failReason = ActualCommsError.NoError;

            try
            {
                OnCalibrationStarted();
                // A fresh results file is built for every run, so points from an earlier run are
                // never mixed in.
                ResultsFile = new ResultsFileAr(true, string.Empty)
                {
                    InstrumentType = Instrument.InstrumentType,
                    InstrumentName = Instrument.Name,
                    RunDateTime = DateTime.Now,
                    InstrumentSerialNumber = Instrument.SerialNumber,
                    LoggedInUserAtRunStart = MainApp.App.GetCurrentUserName()
                };

                // If we can, set the geometry of the new results file.
                var temp = GeometryManager?.SelectedGeometry as ICloneable;

                if (temp != null)
                {
                    // The selected geometry is cloned so that later edits to the selection do not
                    // change the geometry stored with these results.
                    ResultsFile.SetGeometry(temp.Clone() as IGeometry);
                }

                var zone = AddZone(Resources.DefaultFlowPeakHoldName);
                failReason = PerformPeakHold(zone, failReason);
            }
            finally
            {
                ((ValueList)ScalarPool[ProgressId]).SetValue(0, 0);
                // The spindle is always stopped, even after an exception or abort, so the geometry
                // is never left turning.
                ActualCommsError resetFailReason = ResetInstrument();

                // The first failure wins; a reset error is only reported when the calibration
                // itself succeeded.
                if (failReason.IsNoError)        // preferentially report the error (if any) that caused the operation to fail...
                {
                    failReason = resetFailReason;  // ...but if the operation passed, save reset error for user's feedback.
                }

                if (Instrument is ArInstrument arInstrument)
                {
                    // Spinning the geometry can invalidate the rotational mapping, so it is forced
                    // to be redone.
                    arInstrument.RotationalMappingStateHandler.ForceMappingRequired();
                }

                OnCalibrationCompleted(failReason, CalibratingState.Idle);
            }
        }

        protected override void OnCalibrationStarted()
        {
            base.OnCalibrationStarted();

            var geometryManager = GeometryManager;
            geometryManager?.OnCalibrationStarted(Geometry);
        }

        protected override void OnCalibrationCompleted(ActualCommsError failReason, CalibratingState newState)
        {
            // If we got a user abort...
            if (RequireAbort || failReason.IsUserAborted)
            {
                // A user abort is not treated as a failure: the error is cleared and the state
                // returns to Idle instead of going through the base completion.
                FailReason = ActualCommsError.NoError;
                CalibratingState = CalibratingState.Idle;
                InstrumentLocal.OnCalibrationEnded();
            }
            else
            {
                base.OnCalibrationCompleted(failReason, newState);
            }

            // The geometry manager is only told the calibration is over once it is not waiting for
            // the user to accept.
            if (CalibratingState != CalibratingState.WaitingForAccept)
            {
                var geometryManager = GeometryManager;
                geometryManager?.OnCalibrationCompleted(Geometry);
            }
        }

        protected override void CancelCalibration()
        {
            if (IsCalibrating)
            {
                // While running, only the abort flag is set; the worker loop sees it and finishes,
                // and its finally block does the cleanup.
                InstrumentLocal.UserAborted = true;
            }
            else
            {
                // With nothing running there is no worker to notice the flag, so completion is
                // reported here directly.
                OnCalibrationCompleted(ActualCommsError.UserAbort, CalibratingState.Idle);
            }
        }

        protected override void Disconnect()
        {
        }

        private ActualCommsError ResetInstrument()
        {
            var failReason = ActualCommsError.NoError;

            // ZeroTorque leaves the motor applying no torque; any error from it is passed back to
            // the caller.
            var tempFailReason = InstrumentLocal.MotorControlInternal.StopSpindle(StopSpindleCommand.ZeroTorque, CommsRequestFlags.None);

            if(tempFailReason.IsNoError == false)
            {
                failReason = tempFailReason;
            }

            return failReason;
        }

        private IResultsZone AddZone(string name)
        {
            // The zone is appended after every existing zone and receives the default variables.
            var zone = ResultsFile.InsertZone(ResultsFile.Count, InstrumentGeneral.ProcedureType.Custom, 8,
                CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.Yes, FromExperiment.Yes, false, false, false, false);
            zone.Name = name;
            return zone;
        }

        /// <summary>
        /// Perform a peak hold
        /// </summary>
        private ActualCommsError PerformPeakHold(IResultsZone zone, ActualCommsError failReason)
        {
            // The "counter variable" that controls the nearly 600s of rotation goes
            // from 0 to TestTime.
            ((ValueList)ScalarPool[ProgressId]).SetValue(0, 0);
            ((ValueList)ScalarPool[ProgressId]).SetValue(1, TestTime);

            // Slow velocity of 0.1; when it fails, the read loop is skipped and its error is
            // returned.
            failReason = SetVelocity(0.1, failReason);

            if (CheckContinue(failReason))
            {
                int numRead = 0;

                // Initial time and last time variables, so that we can track the
                // elapsed time and the spacing between points.
                DateTime initTime = DateTime.UtcNow;
                // lastTime tracks when the last point was taken, so the wait only covers what is
                // left of each second and reads do not drift.
                DateTime lastTime = DateTime.UtcNow;

                // Share the counter variable so that readers can know how close to finishing we are.
                int initVal = ((ValueList)ScalarPool[ProgressId]).GetInt(0);

                do
                {
                    // We're starting a read loop that reads every 1000ms, so
                    // we should wait and check the time until 1000 ms after
                    // the counter variables have hit 600s (10 minutes).
                    // This should allow readers to get nearly 600 data points
                    // before we decide we're done.
                    if (numRead > 0)
                    {
                        // The first point is read at once; each later one waits until 1000 ms
                        // after the previous read.
                        WaitTerminationReason result = WaitForNextPoint(1000, lastTime);

                        if (result != WaitTerminationReason.TimeToAct)
                        {
                            // Any wait result other than TimeToAct, such as an abort, ends the
                            // loop and is reported as the failure.
                            failReason = new ActualCommsError(result);
                            break;
                        }
                    }

                    ((ValueList)ScalarPool[ProgressId]).SetValue(0, (int)(DateTime.UtcNow - initTime).TotalSeconds + initVal);
                    lastTime = DateTime.UtcNow;

                    failReason = ReadAndStore(zone);
                    ++numRead;
                }
                while ((DateTime.UtcNow - initTime).TotalSeconds < TestTime && CheckContinue(failReason));
            }

            return failReason;
        }

        private ActualCommsError SetVelocity(double velocity, ActualCommsError failReason)
        {
            if (CheckContinue(failReason))
            {
                failReason = InstrumentLocal.MotorControlInternal.SetVelocity(velocity, CommsRequestFlags.NoErrorDisplay);
            }

            return failReason;
        }

        // Create and wait on a timer, just like we do in a normal peak hold, so
        // that we can constantly check for abort signals.
        private WaitTerminationReason WaitForNextPoint(double timeBetweenPoints, DateTime timeOfLastPoint)
        {
            var terminationReason = WaitTerminationReason.TimeToAct;
            // Only the part of the interval still remaining is waited; if the last read took 300
            // ms, the wait is 700 ms, and if it overran, no wait happens.
            double waitInterval = timeBetweenPoints - (DateTime.UtcNow - timeOfLastPoint).TotalMilliseconds;

            if (waitInterval > 0)
            {
                // The handler takes seconds, so the millisecond interval is divided by 1000; it
                // also moves the progress scalar on from its current value.
                using (var waitHandler = new WaitTimeProgressHandler(waitInterval / 1000, string.Empty,
                    AllowUserOverride.No, InstrumentLocal, ScalarPool, ProgressId,
                    ((ValueList)ScalarPool[ProgressId]).GetInt(0)))
                {
                    waitHandler.Wait();
                    terminationReason = waitHandler.TerminationReason;
                }
            }

            return terminationReason;
        }

        private ActualCommsError ReadAndStore(IResultsZone zone)
        {
            double torque;
            ActualCommsError failReason = InstrumentLocal.MotorControlInternal.ReadTorque(out torque);

            if (CheckContinue(failReason))
            {
                // The point is added, filled and backed up in a single transaction, so a partly
                // written point is not kept.
                using (var transaction = Transaction.On(zone))
                {
                    zone.Matrix.AddPoint();
                    var pointIndex = zone.Matrix.PointCount - 1;
                    zone.Matrix.SetValue(VariableConstants.Torque, pointIndex, torque, FromExperiment.Yes);
                    // Time is measured from the start of the calibration, not from the start of
                    // this zone.
                    zone.Matrix.SetValue(VariableConstants.ZoneTimeSeconds, pointIndex, (DateTime.UtcNow - TimeStarted).TotalSeconds, FromExperiment.Yes);
                    zone.BackupPoint(pointIndex);
                }
            }

            return failReason;
        }
        #endregion
    }
}
