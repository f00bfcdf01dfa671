using System;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    /// <summary>
    /// Base for steps that run a temperature ramp while a derived class holds a set condition,
    /// taking points evenly spaced in time over the ramp's duration.
    /// </summary>
    internal abstract class TemperatureRampIsoBaseStep : ProcedureStep, ITemperatureControlStep
    {
        public static Guid[] TemperatureRampIsoRealTimeVariables
        {
            get { return LocalRealTimeVariables; }
        }

        private int _pointCount;

        protected abstract ActualCommsError SendIsoValue();
        protected abstract string CheckControlledVariableParameters();

        protected TemperatureRampIsoBaseStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            TemperatureRamp = new TemperatureRamp(this);
        }

        protected TemperatureRampIsoBaseStep()
        {
        }

        protected TemperatureRampIsoBaseStep(IProcedure stepToRun) : base(stepToRun)
        {
        }

        public override ProcedureType ProcedureType
        {
            get { return ProcedureType.TemperatureRamp; }
        }

        public override double MaxTime
        {
            get
            {
                return GetActualDuration();
            }
        }

        /// <summary>
        /// The number of points to use for storing data.
        /// </summary>
        public int PointCount
        {
            get
            {
                return _pointCount;
            }
            protected set
            {
                _pointCount = value;
                // Also sets NumberOfPoints, so both counts always agree.
                NumberOfPoints = value;
            }
        }

        /// <summary>
        /// The TemperatureRamp handles initializing and starting the temperature ramp.
        /// </summary>
        public TemperatureRamp TemperatureRamp { get; protected set; }

        public override Guid[] RealTimeVariables
        {
            get { return LocalRealTimeVariables; }
        }

        public bool DataCollectionStarted { get; set; }

        public override bool AllowStepRepeat
        {
            get { return true; }
        }

        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            TemperatureRampBase.AddTemperatureRampScalars(procedure);
            AddScalar(procedure, RheologyScalarIds.ProcedureSamplingRateType);
            AddScalar(procedure, RheologyScalarIds.ProcedureSamplesPerSecond);
            AddScalar(procedure, RheologyScalarIds.ProcedureSecondsPerSample);
            AddScalar(procedure, RheologyScalarIds.ProcedureSamplePoints);
        }

        /// <summary>
        /// Waiting for next point and returns termination reason
        /// </summary>
        /// <param name="timeOfPoint">Time of the point we are waiting for, in seconds since the start of the step.</param>
        protected WaitTerminationReason WaitForNextPoint(double timeOfPoint)
        {
            // With no points it returns MaxTimeReached at once, which callers treat as the normal
            // path to reading data.
            if (PointCount > 0)
            {
                // Seconds are turned into milliseconds and measured from the step start time.
                return WaitForNextPoint(timeOfPoint * 1000, StepStartTime, StepTerminationTypes.AllExceptEquilibrium);
            }

            return WaitTerminationReason.TimeExpired;
        }

        /// <summary>
        /// Returns the time at which the specified point should happen. This function can be overridden in derived classes for gradient
        /// ramps which need to inherit from this base.
        /// </summary>
        /// <param name="pointNumber">The point number for which to get the time</param>
        /// <param name="timeOfLastPoint">The time when the last point was collected in seconds</param>
        /// <returns>The time at which the specified point should happen in seconds.</returns>
        public virtual double GetTimeOfPoint(int pointNumber, double timeOfLastPoint)
        {
            if (PointCount > 0)
            {
                // Points end at equal fractions of the duration, so 4 points over 100 s fall at
                // 25, 50, 75 and 100 s; point 0 is not at time zero.
                return ((pointNumber + 1) / ((double)PointCount)) * GetActualDuration();
            }
            return 0;
        }

        /// <summary>
        /// Sends the initial temperature for the step to the attached instrument.
        /// </summary>
        /// <returns>The status returned, only no error if successful.</returns>
        public virtual ActualCommsError SendInitialTemperature()
        {
            if (TemperatureRamp != null)
            {
                return TemperatureRamp.SendInitialTemperature(); 
            }
            else
            {
                return ActualCommsError.NoError;
            }
        }

        public double GetActualDuration()
        {
            // Throws when TemperatureRamp is null, as it is after dispose or with the constructors
            // that do not create it.
            return TemperatureRamp.GetTotalDuration();
        }

        public override int GetActualPointCount(FullDecade fullDecades)
        {
            return GetActualPointCountSampling(GetActualDuration(), CommonSamplingRateType);
        }

        public void StoreData(double time, double temperature, double normalForce, double gap, double uppHeatSinkTemperature, double lppHeatSinkTemperature, double circulatorSetTemperature, double circulatorTemperature)
        {
            using (Transaction.On(Results))
            {
                var pointNumber = Results.PointCount;

                Results.AddPoint();

                SetValueInResults(Results, VariableConstants.ZoneTimeSeconds, pointNumber, time);
                SetValueInResults(Results, VariableConstants.Temperature, pointNumber, temperature, CheckTemperatureResultValue(temperature));
                SetValueInResults(Results, VariableConstants.Gap, pointNumber, gap);
                SetValueInResults(Results, VariableConstants.NormalForce, pointNumber, normalForce,
                    TestValueLimits.CheckNormalForceResultValue(normalForce, Instrument.ExperimentOptionsInternal.AllStepsOptions));

                SetValueInResults(Results, ARVariableConstants.UppHeatSinkTemperature, pointNumber, uppHeatSinkTemperature);
                SetValueInResults(Results, ARVariableConstants.LppHeatSinkTemperature, pointNumber, lppHeatSinkTemperature);
                SetValueInResults(Results, ARVariableConstants.CirculatorSetTemperature, pointNumber, circulatorSetTemperature);
                SetValueInResults(Results, ARVariableConstants.CirculatorTemperature, pointNumber, circulatorTemperature);

                // Note: This must be after values are added to the image but before a point is backed up because the image is state
                //       and only the current point's image is stored
                StoreImageIfRequired(pointNumber, Results);

                // Backing up comes last so the stored point includes every value and the image.
                Results.Zone.BackupPoint(pointNumber);
            }
        }

        /// <summary>
        /// Is accessory data required for this step? 
        /// </summary>
        /// <param name="accessoryType">Accessory type</param>
        /// <returns>True if required for this step, False if not.</returns>
        public override bool AllowsAccessoryData(ArAccessoryType accessoryType)
        {
            return false;
        }

        protected override ActualCommsError InitializeParametersForRun()
        {
            var error = ActualCommsError.NoError;

            // The termination type is updated before the run, so the point waits use the current
            // setting.
            UpdateStepTerminationType();

            return error;
        }

        protected override ActualCommsError SendInitialValues()
        {
            if (TemperatureRamp != null)
            {
                var ret = TemperatureRamp.SendInitialTemperature();

                // Determine the number of points
                using (Transaction.On(Step))
                {
                    // The point count depends on the ramp duration, so it is worked out after the
                    // initial temperature has been sent.
                    PointCount = GetActualPointCount(FullDecade.No);
                }

                // Make sure spindle is in known state (= off)
                if (CheckContinue(ret))
                {
                    // The spindle is only stopped when sending the initial temperature succeeded.
                    ret = Instrument.MotorControlInternal.StopSpindle(StopSpindleCommand.ZeroVelocityOnly, CommsRequestFlags.Critical);
                }

                return ret;
            }
            else
            {
                return ActualCommsError.NoError;
            }
        }

        /// <summary>
        /// Perform the step
        /// </summary>
        protected override ActualCommsError PerformStep()
        {
            var ret = ActualCommsError.NoError;

            try
            {
                InitializeTimeLeftDisplay();
                if (CheckContinue(ret))
                {
                    //Start ramp
                    ret = TemperatureRamp.StartRamp();
                }

                if (CheckContinue(ret))
                {
                    //Send motor and gap control commands to start step
                    ret = SendIsoValue();
                }

                if (CheckContinue(ret))
                {
                    StoreStartTime();

                    //Collect data - PunctuateDeltaChanges and the points are time based.
                    ret = CollectData();
                    CopyTerminationReasonToAllZones(DetermineTerminationReason(ret));
                }


            }
            finally
            {
                // Background work is paused while the ramp is aborted and end-of-step cleanup
                // runs, so both always run, even after an exception, before background work
                // resumes.
                SuspendBackground();

                try
                {
                    // Cleanup errors are passed to UpdateFailReason along with the step's own
                    // result.
                    ActualCommsError.UpdateFailReason(AbortRamp(), ret);
                    ActualCommsError.UpdateFailReason(PerformEndOfStep(), ret);
                }
                finally
                {
                    ResumeBackground();
                }
            }

            return ret;
        }

        protected virtual ActualCommsError PerformEndOfStep()
        {
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Collect the oscillation data
        /// </summary>
        protected ActualCommsError CollectData()
        {

            var ret = ActualCommsError.NoError;

            //Used to track the time since the last point was collected in seconds
            var timeOfLastPoint = 0.0;

            //Contains all of our run time information info to help use keep track of how long we have been running.
            var currentTime = new StepTime(GetActualDuration(), DateTime.UtcNow);

            //The number of points that have been collected
            PointsDoneCount = 0;

            InitializeStatusDisplay();

            // Stops early once the step's time has run out, even if points remain.
            for (var loop = 0; loop < PointCount && currentTime.TimeLeft > 0; loop++)
            {
                if (RequireAbortStep)
                {
                    //Request was made to stop this step, even if all decades are not done
                    break;
                }

                //Time that this point should happen	
                var timeOfPoint = GetTimeOfPoint(loop, timeOfLastPoint);
                double temperature = double.NaN;
                double normalForce = double.NaN;
                double gap = double.NaN;
                double circulatorTemperature = double.NaN;
                double circulatorSetTemperature = double.NaN;
                double lppHeatSinkTemperature = double.NaN;
                double uppHeatSinkTemperature = double.NaN;

                // Wait for the next point
                var termination = WaitForNextPoint(timeOfPoint);
                // MaxTimeReached means the point time arrived normally; any other reason ends the
                // loop as an error.
                if (termination == WaitTerminationReason.TimeExpired)
                {
                    StatusText1 = Properties.Resources.CollectingData;

                    // Collect the data
                    ret = RequestData(out temperature, out normalForce, out gap,
                        out uppHeatSinkTemperature, out lppHeatSinkTemperature, out circulatorSetTemperature, out circulatorTemperature);
                }
                else
                {
                    ret = new ActualCommsError(termination);
                }

                if (CheckContinue(ret))
                {
                    // Store the data
                    StoreData((DateTime.UtcNow - currentTime.StartTime).TotalSeconds, temperature, normalForce, gap,
                    uppHeatSinkTemperature, lppHeatSinkTemperature, circulatorSetTemperature, circulatorTemperature);

                    // Check if termination condition has been achieved (e.g. force, viscosity)
                    if (CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All))
                    {
                        break;
                    }

                    // A point that ends the step is stored but not counted in PointsDoneCount.
                    PointsDoneCount++;
                }
                else
                {
                    break;
                }

                timeOfLastPoint = timeOfPoint;
            }

            return ret;
        }

        public override string CheckParameters()
        {
            string error = null;

            if (!IsStepDisabled)
            {

                error = base.CheckParameters();

                if (string.IsNullOrEmpty(error))
                {
                    if (Instrument != null)
                    {
                        // The derived class's own checks only run when the base checks pass and an
                        // instrument is attached.
                        error = CheckControlledVariableParameters();
                    }
                }
            }

            return error;
        }

        /// <summary>
        /// Method to abort/stop the temperature ramp without waiting for it to reach its end temperature.
        /// </summary>
        /// <returns>The resulting status, only not error if successful.</returns>
        protected virtual ActualCommsError AbortRamp()
        {
            return Instrument.SendCommsRequest("RAMPABORT", CommsRequestFlags.None);
        }

        protected virtual void InitializeStatusDisplay()
        {
        }

        protected override CommsReply<double> GetRequiredTemperature()
        {
            // This step inherits everything except target temperature from the ramp step before it
            return TemperatureRamp.GetRequiredTemperature(); 
        }

        public override double GetMaxTemperature()
        {
            if (TemperatureRamp != null)
                return this.TemperatureRamp.GetMaxTemperature();
            return Double.NaN;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The ramp is dropped on dispose, so the duration and temperature calls throw
                // after disposal.
                TemperatureRamp = null;
            }
            
            base.Dispose(disposing);
        }

        #region //----Helper functions-----------------------------------------

        private ActualCommsError RequestData(out double temperature, out double normalForce, out double gap,
            out double uppHeatSinkTemperature, out double lppHeatSinkTemperature, out double circulatorSetTemperature, out double circulatorTemperature)
        {
            // Normal force, temperature and gap are always read, in that order; the first failure
            // skips all later reads and their values stay NaN.
            var status = ReadValue("READ NF", out normalForce);

            temperature = double.NaN;
            gap = double.NaN;
            uppHeatSinkTemperature = double.NaN;
            lppHeatSinkTemperature = double.NaN;
            circulatorSetTemperature = double.NaN;
            circulatorTemperature = double.NaN;

            if (status.IsNoError)
            {
                status = ReadValue("READ TEMP", out temperature);
            }
            if (status.IsNoError)
            {
                var gapResult = Instrument.ReadGap();
                status = gapResult.CommsError;
                if (status.IsNoError)
                {
                    gap = gapResult.Value.InstrumentGap;
                }
            }

            // Each diagnostic signal is read only when its flag is set in DiagnosticSignals.
            if ((DiagnosticSignals & DiagnosticSignals.UppHeatSinkTemperature) != 0 && status.IsNoError)
            {
                status = ReadValue("UNIRD 262203", out uppHeatSinkTemperature);
            }

            if ((DiagnosticSignals & DiagnosticSignals.LppHeatSinkTemperature) != 0 && status.IsNoError)
            {
                status = ReadValue("UNIRD 262205", out lppHeatSinkTemperature);
            }

            if ((DiagnosticSignals & DiagnosticSignals.CirculatorSetTemperature) != 0 && status.IsNoError)
            {
                status = ReadValue("UNIRD 262344", out circulatorSetTemperature);
            }

            if ((DiagnosticSignals & DiagnosticSignals.CirculatorTemperature) != 0 && status.IsNoError)
            {
                status = ReadValue("UNIRD 262345", out circulatorTemperature);
            }

            return status;
        }

        private ActualCommsError ReadValue([Localizable(false)] string command, out double value)
        {
            var variableValueRequest = new CommsValueRequest(command, CommsRequestFlags.Critical, Instrument);
            var status = variableValueRequest.Request();
            // A failed read gives NaN, so a missing value is not stored as zero.
            value = status.IsNoError ? variableValueRequest.DoubleValue : double.NaN;
            return status;
        }

        #endregion

        #region ITemperatureControlStep Members

        /// <summary>
        /// See the comments at the interface.
        /// </summary>
        public bool IsTemperatureRampStep
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the temperature inheritance
        /// </summary>
        public TemperatureInherit TemperatureInherit
        {
            get { return (TemperatureInherit)GetIntParameter(ARScalarIds.ARProcedureInheritTemperature); }
        }

        #endregion

        /// <summary>
        /// Diagnostic signals are not included here; they are stored in results but not shown as
        /// real-time variables.
        /// </summary>
        private static readonly Guid[] LocalRealTimeVariables =
        {
            VariableConstants.ZoneTimeSeconds,
            VariableConstants.Temperature,
            VariableConstants.NormalForce,
            VariableConstants.Gap
        };
    }

    /// <summary>
    /// Holds a set normal force by starting normal force control, and stops it once at the end of
    /// the step.
    /// </summary>
    internal class IsoForce
    {
        private ArInstrument Instrument { get; set; }
        private IIsoForce ForceDefinition { get; set; }

        public IsoForce(IIsoForce forceDefinition, ArInstrument instrument)
        {
            ForceDefinition = forceDefinition;
            Instrument = instrument;
        }

        public bool ControlNormalForceStarted { get; private set; }

        public bool ControlNormalForceStopped { get; private set; }

        public static void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureMotorDirection);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureConstantForce);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureConstantStress);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureMaxGapChng);

            // A new procedure gets a constant force of 1 by default.
            procedure.ScalarPool.MainBucket[RheologyScalarIds.ProcedureConstantForce].SetNumericValue(1);
        }

        public ActualCommsError SendIsoValue()
        {
            //Start normal force control
            var status = Instrument.GapControlBackground.SendNormalForceControl(
                AutoTensionMode.SetNewForce,
                ForceDefinition.MotorDirection,
                ForceDefinition.AxialForce,
                ForceDefinition.Tolerance,
                ForceDefinition.MaxGapChangeDown,
                ForceDefinition.MaxGapChangeUp,
                ControlNormalForceOptions.ReturnToWindow,
                CommsRequestFlags.Critical);


            if (status.IsNoError)
            {
                ControlNormalForceStarted = true;
            }

            return status;
        }

        public ActualCommsError PerformEndOfStep()
        {
            // Control is only stopped if it was started and not yet stopped, so calling this twice
            // sends one stop.
            if (ControlNormalForceStarted && !ControlNormalForceStopped)
            {
                return StopNormalForceControl();
            }
            else
            {
                return ActualCommsError.NoError;
            }
        }

        /// <summary>
        /// Stops tension control
        /// </summary>
        public ActualCommsError StopNormalForceControl()
        {
            var resultStatus = ActualCommsError.NoError;
            if (Instrument != null)
            {
                // The gap is left at its current value instead of being restored.
                resultStatus = Instrument.GapControlBackground.SendGapMonitorOff(GapMonitorOffSetting.LeaveGapValue);
                ControlNormalForceStopped = true;
            }
            return resultStatus;
        }
    }

}
