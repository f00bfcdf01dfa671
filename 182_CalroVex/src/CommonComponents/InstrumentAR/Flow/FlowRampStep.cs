using System;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// Similar to the ARAMPS procedure, a RampStep performs a steady-state ramp.
    /// It may be either linear or logarithmic, may be in smaple time or sample points
    /// mode, allow the motor to ramp from any steady state, and may be either controlled
    /// rate or controlled stress.
    /// </summary>
    internal class FlowRampStep : FlowStep, IStepGapValue
    {
        /// <summary>
        /// Holds the IDs of the FlowProcedure's scalars that we need to operate
        /// (in alphabetical order).
        /// </summary>
        #region RampScalarIds
        private static readonly Guid[] ScalarIds = new Guid[]
        {
        RheologyScalarIds.ProcedureTotalTime,
        ARScalarIds.ARProcedureRampMode,
        ARScalarIds.ARProcedureFlowControlledVariable,
        RheologyScalarIds.ProcedureTorque,
        RheologyScalarIds.ProcedureEndTorque,
        RheologyScalarIds.ProcedureStress,
        RheologyScalarIds.ProcedureEndStress,
        RheologyScalarIds.ProcedureAngularVelocity,
        RheologyScalarIds.ProcedureEndAngularVelocity,
        RheologyScalarIds.ProcedureShearRate,
        RheologyScalarIds.ProcedureEndShearRate,
        RheologyScalarIds.ProcedureInheritRate,
        RheologyScalarIds.ProcedureInheritDuration,
        ARScalarIds.ARProcedureSamplingRateType,
        ARScalarIds.ARProcedureSecondsPerSample,
        RheologyScalarIds.ProcedureSamplePoints,
        RheologyScalarIds.ProcedurePointsPerDecade,
        ARScalarIds.ARProcedureMotorMode,
        ARScalarIds.ARProcedureOversampling,
        ARScalarIds.ArProcedureFlowEndOfStep
        };
        #endregion RampScalarIds

        /// <summary>
        /// Constructs a <see cref="FlowRampStep"/> from a
        /// <paramref name="stepToRun"/>.
        /// </summary>
        /// <param name="stepToRun">Supplies the fully-configured RampStep object from
        /// which we configure the instrument during this procedure step.</param>
        /// <param name="instrumentToUse">The instrument to use to execute the
        /// <paramref name="stepToRun"/>.</param>
        public FlowRampStep(IProcedure stepToRun, ArInstrument instrumentToUse) :
            base(stepToRun, instrumentToUse)
        {
            // RheologyGeneral DLL.
            CheckParameter.ForEquality(stepToRun.RampType, RampType);
        }

        /// <summary>
        /// A protected constructor that can be used by derived classes to optionally skip
        /// the sanity check.
        /// </summary>
        /// <param name="stepToRun">Supplies the fully-configured RampStep object from
        /// which we configure the instrument during this procedure step.</param>
        /// <param name="instrumentToUse">The instrument to use to execute the
        /// <paramref name="stepToRun"/>.</param>
        /// <param name="skipSanityCheck">Whether to skip the sanity check that makes
        /// sure we were created from a RampStep and not something else.</param>
        protected FlowRampStep(IProcedure stepToRun, ArInstrument instrumentToUse,
            bool skipSanityCheck) : base(stepToRun, instrumentToUse)
        {
            // Derived steps that run with their own RampType pass true here, since the equality
            // check below would reject them.
            if (!skipSanityCheck)
            {
                // Rejects a procedure whose RampType is not 1, so a step of another ramp kind is
                // not run with ramp settings.
                CheckParameter.ForEquality(stepToRun.RampType, RampType);
            }
        }

        /// <summary>
        /// Gets the Guid of the variable list that needs to exist to be able to perform
        /// a Repeat on this Procedure Step.
        /// </summary>
        protected override Guid StepRepeatVariableListId => ARScalarIds.ARProcedureFlowRepeatScalarsAmplitude;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowRampStep"/> class.
        /// </summary>
        public FlowRampStep()
        {
        }

        /// <summary>
        /// Constructs a <see cref="FlowRampStep"/> from a
        /// <paramref name="stepToRun"/>.
        /// </summary>
        /// <param name="stepToRun">Supplies the fully-configured RampStep object from
        /// which we configure the instrument during this procedure step.</param>
        public FlowRampStep(IProcedure stepToRun) : base(stepToRun)
        {
        }

        /// <summary>
        /// Gets the type of this procedure.
        /// </summary>
        public override int RampType => 1;

        /// <summary>
        /// Gets the maximum time used by this step used to estimate how long
        /// the step will take to execute.
        /// </summary>
        public override double MaxTime => GetActualDuration();

        /// <summary>
        /// Gets a value indicating whether this instance copies its starting value from the previous step.
        /// </summary>
        protected virtual bool DoInheritValue => GetBoolParameter(RheologyScalarIds.ProcedureInheritRate);

        /// <summary>
        /// Gets a value indicating whether this instance copies its duration from the previous step.
        /// </summary>
        protected virtual bool DoInheritDuration => GetBoolParameter(RheologyScalarIds.ProcedureInheritDuration);

        /// <summary>
        /// Gets a value indicating whether this instance is oversampling.
        /// </summary>
        protected bool IsOversampling => GetBoolParameter(ARScalarIds.ARProcedureOversampling);

        /// <summary>
        /// Gets or sets the inherited duration of this step during a repeated run.
        /// </summary>
        private double InheritedDuration { get; set; }

        /// <summary>
        /// Gets or sets the inherited point count of this step during a repeated run.
        /// </summary>
        private int InheritedPointCount { get; set; }

        /// <summary>
        /// Gets or sets the velocity need to keep the motor rotating at the
        /// the <see cref="ControlledVariable"/>'s steady-state velocity
        /// </summary>
        private double RequiredVelocity { get; set; }

        /// <summary>
        /// Initializes the parameters of the specified <paramref name="procedure"/>.
        /// </summary>
        /// <param name="procedure">Supplies the procedure for which to add parameters.</param>
        /// <param name="instrument">The instrument that the procedure will be run on.</param>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Temperature scalars are added before the ramp scalars, and both before the base
            // class adds its own.
            this.AddTemperatureScalars(procedure);

            // Every ID in ScalarIds is added to the procedure, so any scalar read later by
            // GetBoolParameter, GetIntParameter or Scalars[...] must appear in that array.
            foreach (Guid guid in ScalarIds)
            {
                ProcedureStep.AddScalar(procedure, guid);
            }

            // The base call comes last, so it sees the ramp and temperature scalars already in
            // place.
            base.InitializeParameters(procedure, instrument);
        }

        /// <summary>
        /// Gets a value indicating whether this instance allows accessory data to be enabled for the given
        /// <paramref name="accessoryType"/>.
        /// </summary>
        /// <param name="accessoryType">Supplies the type of accessory to check.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can use specified accessory type]; otherwise, <c>false</c>.
        /// </returns>
        public override bool AllowsAccessoryData(ArAccessoryType accessoryType)
        {
            switch (accessoryType)
            {
                // With oversampling on, the dielectric data is refused, and every other accessory
                // type is left to the base class.
                case ArAccessoryType.Dielectric:
                    return !this.IsOversampling;
                default:
                    return base.AllowsAccessoryData(accessoryType);
            }
        }

        /// <summary>
        /// Checks the specified parameters and returns an appropriate error
        /// message if there is a problem.
        /// </summary>
        /// <returns>
        /// An appropriate error message if any parameters are out of range,
        /// null if all parameters are fine.
        /// </returns>
        public override string CheckParameters()
        {
            // A disabled step is never checked and returns null, which means no error.
            string message = null;
            if (this.IsStepDisabled == false)
            {
                // First have our base class do its checks.
                message = base.CheckParameters();
                // Ramp checks run only when the base checks passed, so at most the first failing
                // message is returned.
                if (string.IsNullOrEmpty(message))
                {
                    // OK, now our checks.
                    if (this.IsLogRamp && !this.DoInheritValue)
                    {
                        // An inherited start value is unknown until run time, so the log ramp
                        // check is put off to InitializeInheritedValues.
                        double startValue, endValue;
                        GetStartAndEndValue(out startValue, out endValue);
                        message = CheckParametersLogRamp(startValue, endValue);
                    }
                }
            }
            return message;
        }

        /// <summary>
        /// Gets the actual number of points this step will generate.
        /// </summary>
        /// <param name="fullDecades">The full number of decades</param>
        /// <returns>
        /// The number of points
        /// </returns>
        public override int GetActualPointCount(FullDecade fullDecades)
        {
            // Linear ramps count points from duration and sampling, and log ramps count them from
            // points per decade over the span.
            int pointCount;
            if (!this.IsLogRamp)
            {
                pointCount = GetActualPointCountSampling(this.GetActualDuration());
            }
            else
            {
                // Absolute values are passed, so a negative start or end is counted by its size;
                // for example 0.1 to 100 is three decades.
                pointCount = BaseRamp.PointCountFromPointsPerDecade(
                    this.GetIntParameter(RheologyScalarIds.ProcedurePointsPerDecade),
                    Math.Abs(this.ActualStartValue),
                    Math.Abs(this.ActualEndValue),
                    fullDecades);
            }
            return pointCount;
        }

        /// <summary>
        /// Gets the actual duration of the step.
        /// </summary>
        /// <returns></returns>
        public override double GetActualDuration()
        {
            // When the duration is inherited, InheritedDuration is only valid after
            // InitializeInheritedValues has run. Before that it stays at its default of 0.
            if (this.DoInheritDuration)
            {
                return this.InheritedDuration;
            }
            else
            {
                return this.Duration;
            }
        }

        /// <summary>
        /// Initializes this instance's internal parameters based on its external parameters.
        /// </summary>
        /// <param name="procedure">Supplies the persisted parameters from which to initialize this instance.</param>
        /// <param name="instrument">Supplies the instrument to configure.</param>
        protected override void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            // HACK: Add this code so that during a load of this step we resolve these scalars.
            base.InitializeDerivedParameters(procedure, instrument);
            // Signals a change to the end velocity and the end torque, so that their paired
            // scalars are resolved when a saved step is loaded.
            FlowStepScalarHandler stepScalarHandler = new FlowStepScalarHandler(instrument.ProcedureScalarHandler);
            stepScalarHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureEndAngularVelocity, 0);
            stepScalarHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureEndTorque, 0);
        }

        /// <summary>
        /// Initializes any step parameters that need to be calculated in real time.
        /// This is where this step handles any Repeat or inherited settings.
        /// </summary>
        /// <returns>Whether this step can now be run.</returns>
        protected override ActualCommsError InitializeParametersForRun()
        {
            // Nothing else is set when the base initialization fails, and its error is returned.
            ActualCommsError error = base.InitializeParametersForRun();
            if (CheckContinue(error))
            {
                // Flow ramps, by their nature, will terminate upon reaching the max time.
                this.TerminateOnMaxTime = true;

                // Inherited values are looked up only when one of the two inherit options is set.
                if (this.DoInheritDuration ||
                    this.DoInheritValue)
                {
                    error = this.InitializeInheritedValues();
                }
            }
            return error;
        }

        /// <summary>
        /// Fixes the Log Ramp values to reflect their being inherited from the previous step.
        /// </summary>
        protected override void FixLogRampValues()
        {
            // For our start value, we must start at exactly the velocity
            // that we'd settle at using the previous settings.  This is to prevent
            // a "rotational pause" that can happen if the start value is lower than
            // the steady state: the instrument will try to ramp UP into the start value
            // and then, after deceleration due to driving to that value, ramp to the
            // end value.
            if (this.IsOversampling && !this.ControllingStress)
            {
                // The oversampled rate ramp starts at exactly the inherited velocity, and
                // GetRequiredVelocity later returns that value.
                this.RequiredVelocity = this.ActualStartValue;
            }
        }

        /// <summary>
        /// Initializes the step status display.
        /// </summary>
        protected override void InitializeStatusDisplay()
        {
            // The status display shows only the time left.
            this.InitializeTimeLeftDisplay();
        }

        /// <summary>
        /// Sends the initial values for this particular step, executing any
        /// commands to the instrument in preparation for <see cref="EstablishSteadyState"/>.
        /// </summary>
        /// <returns>Any comms error that might occur sending the settings or
        /// no error if all settings were sent properly.</returns>
        protected override ActualCommsError SendInitialValues()
        {
            // The step sends its data configuration only after the base initial values have been
            // sent without error.
            ActualCommsError error = base.SendInitialValues();
            if (CheckContinue(error))
            {
                if (this.IsOversampling)
                {
                    // Configure the instrument to collect the normal force and gap values.
                    error = this.SendDataConfigure(DataConfigureSettings.PtAll);
                    if (CheckContinue(error))
                    {
                        // The oversampled SAMPLEB command is sent only if the data configuration
                        // was accepted.
                        error = this.SendSampleBCommand(
                            this.DoZeroDisplacement, 7, 10000000, 0);

                        // The gap is read whatever the SAMPLEB result was, and that result is
                        // still what gets returned.
                        this.ReadAndStoreGap();
                    }
                }
                else
                {
                    // Without oversampling, each diagnostic signal that is selected adds its
                    // matching heat sink or circulator channel to the standard point data.
                    DataConfigureSettings dataSettings = DataConfigureSettings.PtAll;

                    if ((this.DiagnosticSignals & DiagnosticSignals.UppHeatSinkTemperature) != 0)
                    {
                        dataSettings |= DataConfigureSettings.GTUppHeatSinkTemperature;
                    }
                    if ((this.DiagnosticSignals & DiagnosticSignals.LppHeatSinkTemperature) != 0)
                    {
                        dataSettings |= DataConfigureSettings.GTLppHeatSinkTemperature;
                    }
                    if ((this.DiagnosticSignals & DiagnosticSignals.CirculatorSetTemperature) != 0)
                    {
                        dataSettings |= DataConfigureSettings.GTCirculatorSetTemperature;
                    }
                    if ((this.DiagnosticSignals & DiagnosticSignals.CirculatorTemperature) != 0)
                    {
                        dataSettings |= DataConfigureSettings.GTCirculatorTemperature;
                    }

                    error = this.SendDataConfigure(dataSettings);
                }
            }
            return error;
        }

        /// <summary>
        /// The specifics of actually starting the ramp.
        /// </summary>
        /// <returns></returns>
        protected override ActualCommsError StartRamp()
        {
            // When no controlled variable is set, nothing is sent and the ramp counts as started.
            return this.ControlledVariable != null ?
                this.ControlledVariable.StartRamp() :
                ActualCommsError.NoError;
        }

        /// <summary>
        /// This function gets called to handle data collection from the instrument.
        /// </summary>
        /// <returns>An error collecting data, or <see cref="ActualCommsError.NoError"/>.
        /// </returns>
        protected override ActualCommsError CollectData()
        {
            // The flag is set before collection starts, so it is already true if collection
            // returns an error.
            this.DataCollectionStarted = true;
            if (this.IsOversampling)
            {
                // Oversampling gathers several readings for each point through the ramp collector,
                // while the other path takes one timed point using the PtAll data.
                return this.CollectData(new MultiDataFlowPoint(this, new FlowRampPointDataCollector(this)));
            }
            else
            {
                return this.CollectData(new TimedFlowPoint(this, DataConfigureSettings.PtAll));
            }
        }

        /// <summary>
        /// Returns the velocity required to motor to remain at the controlled variable.
        /// </summary>
        /// <returns>The required velocity, in Instrument Units.</returns>
        protected override double GetRequiredVelocity()
        {
            // Only an oversampled rate ramp uses the stored start velocity, and stress control or
            // no oversampling falls back to the base class value.
            if (this.IsOversampling && !this.ControllingStress)
            {
                return this.RequiredVelocity;
            }
            else
            {
                return base.GetRequiredVelocity();
            }
        }

        /// <summary>
        /// Performs the end of step actions specific.  If the instrument
        /// was doing oversampling, we first need to put the instrument
        /// into velocity control before we abandon a running sampleB command.
        /// </summary>
        /// <returns>Any error that may occur doing so.</returns>
        protected override ActualCommsError PerformEndOfStep()
        {
            // What happens at the end of the step depends on the step's end-of-step parameter.
            return PerformEndOfStepFromParameter();
        }

        /// <summary>
        /// Checks the controlled stress parameters, supporting the dynamic
        /// max values based on the selected geometry.
        /// </summary>
        /// <returns>Null if everything was fine, or an appropriate
        /// error string, if not.</returns>
        protected override string CheckControlledStressParameters()
        {
            // The end torque or end stress is checked after the start checks in the base class,
            // and any message is appended to theirs.
            string errorMessage = base.CheckControlledStressParameters();
            errorMessage = StepParameterChecker.AppendErrorVariable(errorMessage,
                StepParameterChecker.CheckTorqueValue(GetControlledTorqueIndex(),
                    RheologyScalarIds.ProcedureEndTorque, RheologyScalarIds.ProcedureEndStress, this));
            return errorMessage;
        }

        ///<summary>
        /// Checks the controlled rate parameters, supporting the dynamic
        /// max values based on the selected geometry.
        /// </summary>
        /// <returns>Null if everything was fine, or an appropriate
        /// error string, if not.</returns>
        protected override string CheckControlledRateParameters()
        {
            // The end velocity or end shear rate is checked after the base checks, and any message
            // is appended to theirs.
            string errorMessage = base.CheckControlledRateParameters();
            errorMessage = StepParameterChecker.AppendErrorVariable(errorMessage,
                StepParameterChecker.CheckVelocityValue(GetControlledVelocityIndex(),
                    RheologyScalarIds.ProcedureEndAngularVelocity, RheologyScalarIds.ProcedureEndShearRate, this));
            return errorMessage;
        }

        /// <summary>Gets a warning about the tribology geometry's maximum
        /// velocity.</summary>
        ///
        /// <returns>An error string into which the warning will be stored.
        /// The string is empty if there is no warning to show the user.</returns>
        protected override string GetTriobologyGeometryVelocityWarning()
        {
            // The warning is given only for a tribology geometry under velocity control.
            TribologyGeometry tribologyGeometry = this.Instrument?.CurrentGeometry as TribologyGeometry;
            if (tribologyGeometry != null && this.Controlling == ControlledFlowVariable.Velocity)
            {
                // It is raised when either the start or the end angular velocity is above 50.0.
                if (this.Scalars[RheologyScalarIds.ProcedureEndAngularVelocity].GetDouble() > 50.0 ||
                    this.Scalars[RheologyScalarIds.ProcedureAngularVelocity].GetDouble() > 50.0)
                {
                    return Resources.TriobologyGeometryVelocityWarning;
                }
            }
            // An empty string means there is no warning, so the return value is never null.
            return string.Empty;
        }

        /// <summary>
        /// Initializes any inherited values.  In Ramp Steps, the settings may
        /// have been cleared, so we need to find them and store the ActualStartValue
        /// before continuing.
        /// </summary>
        /// <returns>Whether we were successful.</returns>
        private ActualCommsError InitializeInheritedValues()
        {
            ActualCommsError error = ActualCommsError.NoError;
            // The configured duration is the fallback in case the previous zone has no points.
            this.InheritedDuration = this.Duration;
            // -1 marks that no point count was inherited, and GetInheritedValues overwrites it
            // only when data exists.
            this.InheritedPointCount = -1;
            this.InheritFromLastStepOrRepeat();
            // A log ramp can be validated only now that the inherited start value is known,
            // because the range check in CheckParameters was skipped.
            if (this.IsLogRamp)
            {
                this.FixLogRampValues();
                string message = CheckParametersLogRamp(this.ActualStartValue, this.ActualEndValue);
                if (!string.IsNullOrEmpty(message))
                {
                    // A bad log range found at run time is returned as a comms error carrying the
                    // check message, which stops the step.
                    error = new ActualCommsError((ushort)TonalErrorCode.NotSpecified, message, string.Empty);
                }
            }
            return error;
        }

        /// <summary>
        /// Performs the step inheritance based on the settings from the samples from the
        /// <paramref name="zone"/>.
        /// </summary>
        /// <param name="zone">Supplies the results from the last step or repeated step.</param>
        protected override void GetInheritedValues(IResultsZone zone)
        {
            // With an empty zone lastIndex is -1, so nothing is inherited and the existing values
            // are kept.
            int lastIndex = zone.Matrix.PointCount - 1;
            if (lastIndex >= 0)
            {
                if (this.DoInheritValue)
                {
                    // Get the last value from the last step.
                    if (this.ControllingStress)
                    {
                        // The start value is inherited in the controlled quantity, so it comes
                        // from torque under stress control and from velocity otherwise.
                        this.ActualStartValue = zone.Matrix.GetDouble(
                            VariableConstants.Torque, lastIndex);
                    }
                    else
                    {
                        this.ActualStartValue = zone.Matrix.GetDouble(
                            VariableConstants.Velocity, lastIndex);
                    }
                }

                if (this.DoInheritDuration)
                {
                    // The duration is the elapsed zone time of the last point, and the point count
                    // is the full number of points in the previous zone.
                    this.InheritedDuration = zone.Matrix.GetDouble(
                        VariableConstants.ZoneTimeSeconds, lastIndex);
                    this.InheritedPointCount = zone.Matrix.PointCount;
                    this.PointCount = this.InheritedPointCount;
                }
            }
        }

        /// <summary>
        /// Prepares and sends the binary SAMPLEB command.
        /// </summary>
        /// <param name="doZeroDisplacement">Whether to zero the
        /// displacement reading or not.</param>
        /// <param name="initialRate">How fast the instrument should
        /// be collecting samples.</param>
        /// <param name="rateDividePoints">The effective number of points.</param>
        /// <param name="extendDataSample">The "extend" value.</param>
        /// <returns>Whether the command was sent successfully.</returns>
        private ActualCommsError SendSampleBCommand(bool doZeroDisplacement, int initialRate,
            int rateDividePoints, int extendDataSample)
        {
            // The SAMPLEB command is built as a single string and sent as a binary request.
            StringBuilder argument = new StringBuilder();
            argument.Append(PtBlockDataReader.MakeSampleBCommand(
                doZeroDisplacement, initialRate, rateDividePoints,
                extendDataSample));
            var request = new CommsRequest(argument.ToString(),
                CommsRequestFlags.BinaryCommand, this.Instrument,
                1);
            return request.Request();
        }
    }
}
