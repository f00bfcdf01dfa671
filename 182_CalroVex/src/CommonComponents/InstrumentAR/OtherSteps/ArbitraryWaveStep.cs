/*
 * Drives the instrument with an arbitrary waveform made from up to six enabled wave segments, and
 * records transient data while the waveform plays. InitializeParameters registers the step's
 * scalars. Before a run, InitializeParametersForRun sets the point count. SendInitialValues then
 * sends the temperature, stops any oscillation, sets the motor mode, zeroes torque or velocity,
 * uploads the waveform table, and sends the amplitude and frequency. PerformStep suspends
 * background polling, starts the TransientDataCollector, starts the wave, waits for the step to
 * end, then completes the collector and records the termination reason. Its finally block stops
 * the oscillation and releases the collectors and background suspension. CheckParameters validates
 * the table's peak against instrument ranges.
 */
#region Using directives

using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.ArbitraryWave;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using static CalroVex.CommonComponents.ApplicationSupport.ApplicationHelper;
using ProcedureType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType;

#endregion

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    #region Internal Types

    /// <summary>
    /// Combines the generic procedure step lifecycle with the transient-collection callbacks and
    /// the temperature-control contract, so one object both runs the waveform and answers the
    /// collector's per-point queries.
    /// </summary>
    internal class ArbitraryWaveStep : ProcedureStep, ITransientCollectionStep, ITemperatureControlStep
    {
        /// <summary>
        /// Only the two-argument constructor creates this handler. GetMaxTemperature tolerates null
        /// and returns NaN, while GetRequiredTemperature, GetStepRepeatInitialValue and
        /// SendInitialValues use it directly.
        /// </summary>
        private readonly SingleTemperature _temperatureHandler;
        /// <summary>
        /// Backing field for PointCount; the setter also copies the value into NumberOfPoints.
        /// </summary>
        private int _pointCount;
        /// <summary>
        /// Non-null only while an acquisition is in progress. StartTransientDataAcquisition creates
        /// it only when it is null, and both Complete and Stop set it back to null.
        /// </summary>
        protected TransientDataCollector TransientDataCollector { get; set; }
        /// <summary>
        /// Created in PerformStep only when the temperature control offers diagnostic signals or
        /// the magnetorheology accessory is active; otherwise it stays null for the whole run.
        /// </summary>
        protected DiagnosticDataCollector DiagnosticDataCollector { get; set; }

        #region Private Properties

        /// <summary>
        /// Variables shown live during the step, exposed through RealTimeVariables.
        /// </summary>
        private static readonly Guid[] LocalRealTimeVariables = new[]
        {
            VariableConstants.ZoneTimeSeconds,
            VariableConstants.Temperature,
            VariableConstants.ShearStress,
            VariableConstants.Strain,
            VariableConstants.NormalForce,
            VariableConstants.Gap,
        };


        /// <summary>
        /// Scalars added to the procedure by InitializeParameters. They cover the controlled
        /// variable; the enable flag, equation, error text and time for each of the six waves; one
        /// peak limit per controlled variable; the image text; the wave maximum; and the rate
        /// divider.
        /// </summary>
        private static readonly Guid[] StepScalarIds = new[]
        {
            ARScalarIds.ARProcedureOscillationControlledVariable,
            RheologyScalarIds.ProcedureWave1,
            RheologyScalarIds.ProcedureWave1Equation,
            RheologyScalarIds.ProcedureWave1EquationErrorText,
            RheologyScalarIds.ProcedureWave1Time,
            RheologyScalarIds.ProcedureWave2,
            RheologyScalarIds.ProcedureWave2Equation,
            RheologyScalarIds.ProcedureWave2EquationErrorText,
            RheologyScalarIds.ProcedureWave2Time,
            RheologyScalarIds.ProcedureWave3,
            RheologyScalarIds.ProcedureWave3Equation,
            RheologyScalarIds.ProcedureWave3EquationErrorText,
            RheologyScalarIds.ProcedureWave3Time,
            RheologyScalarIds.ProcedureWave4,
            RheologyScalarIds.ProcedureWave4Equation,
            RheologyScalarIds.ProcedureWave4EquationErrorText,
            RheologyScalarIds.ProcedureWave4Time,
            RheologyScalarIds.ProcedureWave5,
            RheologyScalarIds.ProcedureWave5Equation,
            RheologyScalarIds.ProcedureWave5EquationErrorText,
            RheologyScalarIds.ProcedureWave5Time,
            RheologyScalarIds.ProcedureWave6,
            RheologyScalarIds.ProcedureWave6Equation,
            RheologyScalarIds.ProcedureWave6EquationErrorText,
            RheologyScalarIds.ProcedureWave6Time,
            ARScalarIds.ArProcedurePeakTorque,
            ARScalarIds.ArProcedurePeakStress,
            ARScalarIds.ArProcedurePeakDisplacement,
            ARScalarIds.ArProcedurePeakStrain,
            ARScalarIds.ArProcedurePeakPercentStrain,
            RheologyScalarIds.ProcedureArbyWaveImageText,
            RheologyScalarIds.ProcedureWaveMax,
            ARScalarIds.ArProcedureArbyWaveRateDivider
        };

        // The controlled variable. One of Torque, Stress, displacement, or strain.
        private ControlledOscillationVariable ControlledVariable => (ControlledOscillationVariable)GetIntParameter(ARScalarIds.ARProcedureOscillationControlledVariable);

        // A divider to record only one in every x data points

        private int RateDivider
        {
            // Negative stored values are replaced by 1, so -3 becomes 1, while 0 and positive
            // values pass through unchanged. The result becomes the collector's CollectionRate.
            get
            {
                int rateDivider = GetIntParameter(ARScalarIds.ArProcedureArbyWaveRateDivider);
                if (rateDivider < 0)
                    rateDivider = 1;
                return rateDivider;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor used for real runs, and the only one that creates the temperature
        /// handler.
        /// </summary>
        public ArbitraryWaveStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            _temperatureHandler = new SingleTemperature(this);
        }

        /// <summary>
        /// Leaves every field at its default, including a null temperature handler.
        /// </summary>
        public ArbitraryWaveStep()
        {
        }

        public ArbitraryWaveStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        #endregion

        #region ProcedureStep implementation

        #region Public Properties

        public override ProcedureType ProcedureType => ProcedureType.ArbyWave;

        public override int RampType => 3;

        protected override Guid StepRepeatVariableListId => ARScalarIds.ARProcedureArbyWaveRepeatScalars;

        /// <summary>
        /// Reads the variable chosen from the list registered by AddStepTerminationScalars in
        /// InitializeParameters.
        /// </summary>
        public override Guid StepTerminationBoundsCheckVariableId => GetGuidParameter(ARScalarIds.ARProcedureArbyWaveTerminationVariable);

        public override Guid StepTerminationEquilibriumVariableId => GetGuidParameter(ARScalarIds.ARProcedureArbyWaveEquilibriumVariable);

        /// <summary>
        /// The sum of the enabled wave times. It is also the duration sent with the start command,
        /// and its reciprocal is sent as the frequency.
        /// </summary>
        public override double MaxTime => GetActualDuration();

        /// <summary>
        /// Kept in step with NumberOfPoints because the setter writes both values.
        /// </summary>
        public int PointCount
        {
            get => _pointCount;
            protected set
            {
                _pointCount = value;
                NumberOfPoints = value;
            }
        }

        public override Guid[] RealTimeVariables => LocalRealTimeVariables;
        public bool DataCollectionStarted { get; set; }
        public override bool AllowStepRepeat => true;

        /// <summary>
        /// Stored as a procedure scalar; SendMotorMode sends it only when the motor variable is
        /// Position.
        /// </summary>
        public int MotorMode
        {
            get { return GetIntParameter(ARScalarIds.ARProcedureMotorMode); }
            set { SetIntParameter(ARScalarIds.ARProcedureMotorMode, value); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The termination scalars are added before InitializeDerivedParameters, because that
        /// method raises change notifications for the termination and equilibrium variable lists.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            AddStandardTemperatureScalars(procedure);

            foreach (Guid scalarId in StepScalarIds)
            {
                // Each step scalar is added with a null value argument.
                AddScalar(procedure, scalarId, null);
            }

            AddStepTerminationScalars(procedure,
                ARScalarIds.ARProcedureArbyWaveTerminationVariables, ARScalarIds.ARProcedureArbyWaveTerminationVariable,
                ARScalarIds.ARProcedureArbyWaveEquilibriumVariables, ARScalarIds.ARProcedureArbyWaveEquilibriumVariable,
                ARScalarIds.ARProcedureArbyWaveRepeatScalars, ARScalarIds.ARProcedureRepeatScalarId);

            InitializeDerivedParameters(procedure, instrument);
        }

        /// <summary>
        /// Adds the Time scalar of each wave whose enable flag is set. For example, waves 1 and 3
        /// enabled with 2 and 5 give 7. With no wave enabled the result is 0, and SendInitialValues
        /// then skips the frequency command.
        /// </summary>
        public double GetActualDuration()
        {
            double duration = 0;

            if (GetBoolParameter(RheologyScalarIds.ProcedureWave1))
            {
                duration += GetParameter(RheologyScalarIds.ProcedureWave1Time);
            }

            if (GetBoolParameter(RheologyScalarIds.ProcedureWave2))
            {
                duration += GetParameter(RheologyScalarIds.ProcedureWave2Time);
            }

            if (GetBoolParameter(RheologyScalarIds.ProcedureWave3))
            {
                duration += GetParameter(RheologyScalarIds.ProcedureWave3Time);
            }

            if (GetBoolParameter(RheologyScalarIds.ProcedureWave4))
            {
                duration += GetParameter(RheologyScalarIds.ProcedureWave4Time);
            }

            if (GetBoolParameter(RheologyScalarIds.ProcedureWave5))
            {
                duration += GetParameter(RheologyScalarIds.ProcedureWave5Time);
            }

            if (GetBoolParameter(RheologyScalarIds.ProcedureWave6))
            {
                duration += GetParameter(RheologyScalarIds.ProcedureWave6Time);
            }

            return duration;
        }

        /// <summary>
        /// The fullDecades argument is ignored; the count comes only from the summed wave duration
        /// and the common sampling rate.
        /// </summary>
        public override int GetActualPointCount(FullDecade fullDecades)
        {
            return GetActualPointCountSampling(GetActualDuration(), CommonSamplingRateType);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Magnetorheology is the only accessory whose data this step accepts.
        /// </summary>
        public override bool AllowsAccessoryData(ArAccessoryType accessoryType)
        {
            return accessoryType == ArAccessoryType.MagnetoRheology;
        }

        public override double GetMaxTemperature()
        {
            // NaN is returned when the step was built without an instrument and so has no
            // temperature handler.
            return _temperatureHandler?.GetMaxTemperature() ?? double.NaN;
        }

        /// <summary>
        /// Sends the stop code with value 0. PerformStep calls this after the wait and again in its
        /// finally block.
        /// </summary>
        public ActualCommsError AbortOscillation()
        {
            return SendCommand(TA_ArOscillationType_e.ArOscillationStop, 0);
        }

        /// <summary>
        /// Disabled steps report no error. A base-class error is returned before the
        /// controlled-variable check, and that check runs only when an instrument is attached,
        /// because it needs the instrument's stress and strain conversions.
        /// </summary>
        public override string CheckParameters()
        {
            string errorMessage = null;
            if (!IsStepDisabled)
            {
                errorMessage = base.CheckParameters();
                if (string.IsNullOrEmpty(errorMessage))
                {
                    if (Instrument != null)
                    {
                        errorMessage = CheckControlledVariableParameters();
                    }
                }
            }
            return errorMessage;
        }

        public override double GetStepRepeatInitialValue()
        {
            return GetStepRepeatInitialValue(_temperatureHandler);
        }

        #endregion

        #endregion

        #region ITransientStep implementation

        //Data recording during the transient id done by the TransientDataCollector class.
        public bool CalcStrainStressRequired => false;
        /// <summary>
        /// Points from transient step 0 are ignored, and step 0 is also the only step that
        /// AddTransientZone maps to a zone.
        /// </summary>
        public bool IgnoreDataPoint(int transientStepNumber) { return transientStepNumber == 0; }
        public bool OnlyStoreFirstDataPoint => false;
        /// <summary>
        /// Falls back to 0 when there are no results or no zone yet.
        /// </summary>
        public double RunTimeAtStart => Results?.Zone != null ? Results.Zone.ScalarPool[ScalarIds.RunTimeAtStart].GetDouble() : 0;

        /// <summary>
        /// Only transient step 0 receives the step's own results zone; every other step number gets
        /// null. The time is never reported as already set.
        /// </summary>
        public IResultsZone AddTransientZone(bool addCalculated, int transientStepNumber, int pointNumber, out bool timeAlreadySet)
        {
            timeAlreadySet = false;
            return transientStepNumber == 0 ? Results?.Zone : null;
        }

        /// <summary>
        /// Every point gets the single temperature read at the end of SendInitialValues, with
        /// default value flags.
        /// </summary>
        public double GetTemperature(int pointNumber, out ResultsValueFlags valueFlags)
        {
            valueFlags = new ResultsValueFlags();
            return Temperature;
        }

        public double GetGap(int pointNumber, out ResultsValueFlags valueFlags)
        {
            return GetValue(VariableConstants.Gap, pointNumber, out valueFlags);
        }

        /// <summary>
        /// No thinning here: every available point is stored.
        /// </summary>
        public int GetCountToStore(int countAvailable, int pointsPerSecond, int pointNumber)
        {
            return countAvailable;
        }

        public Guid OspPositionVariableId => RheologyVariableConstants.OspTransDispMagData;
        public Guid OspForceVariableId => VariableConstants.StdyNormalForce;
        #endregion

        #region SET
        /// <summary>
        /// A torque-controlled wave needs no motor mode, so it returns NoError without any comms.
        /// </summary>
        public ActualCommsError SendMotorMode(ArbitraryWaveMotorVariable motorVariable)
        {
            return motorVariable == ArbitraryWaveMotorVariable.Position ? Instrument.SendMotorMode(MotorMode) : ActualCommsError.NoError;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fill in any derived parameters for this step.
        /// </summary>
        /// <param name="procedure">The procedure</param>
        /// <param name="instrument">The instrument</param>
        private void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            // The wrapper around the instrument's scalar handler receives simulated changes to
            // both list scalars at index 0, which fills the scalars derived from them.
            ArbitraryWaveStepScalarHandler stepScalarHandler = new ArbitraryWaveStepScalarHandler(instrument.ProcedureScalarHandler);

            stepScalarHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureArbyWaveTerminationVariables, 0);
            stepScalarHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureArbyWaveEquilibriumVariables, 0);
        }

        /// <summary>
        /// Reads the gap first, because whether the gap is valid is passed to the collector's
        /// constructor. A failed read returns its error without creating a collector. When a
        /// collector already exists, the method returns NoError and does nothing.
        /// </summary>
        private ActualCommsError StartTransientDataAcquisition()
        {
            ActualCommsError commsError = ActualCommsError.NoError;

            if (TransientDataCollector == null)
            {
                CommsReply<GapValue> reply = Instrument.ReadGap();

                if (reply.IsNoError)
                {
                    TransientDataCollector = new TransientDataCollector(Instrument,
                        ((IAppDocMain)Results.File.Doc).FileName, Results.File.Count,
                        reply.Value.IsGapValid, false)
                    {
                        // Configured for arbitrary-wave collection: values are stored at the end,
                        // and RateDivider sets the collection rate.
                        CollectionMode = TransientCollectionMode.ArbitraryWave,
                        StoreValuesAtEnd = true,
                        CollectionRate = RateDivider
                    };

                    // If the Ar did not have a valid gap, use the gap from the geometry.
                    if (!reply.Value.IsGapValid)
                    {
                        // The fallback applies only when the geometry is a RheologyGeometry;
                        // otherwise the collector's gap is left as constructed.
                        IGeometry geometryFile = ResultsFile.Geometry;
                        if (geometryFile is RheologyGeometry temp)
                        {
                            TransientDataCollector.Gap = temp.Gap;
                        }
                    }

                    // Transient data goes into the first zone created. Don't start looking in the recently added zones 
                    // for a equilibrium window. However, if we are hoping to find a delay window, we need to look in the zones in case the equilibrium 
                    // is actually a delay window which has been moved in front
                    commsError = TransientDataCollector.Start(false, 2, -1);
                }
                else
                {
                    commsError = reply.CommsError;
                }
            }
            return commsError;
        }

        /// <summary>
        /// Checks the transient data collector for an error.
        /// </summary>
        /// <param name="commsError">
        /// The aggregate comms error.
        /// </param>
        /// <returns>
        /// The given error if it is not NoError, otherwise the error reported by the data collector.
        /// </returns>
        protected ActualCommsError CheckTransientDataAcquisition(ActualCommsError commsError)
        {
            if (TransientDataCollector != null)
            {
                ActualCommsError delayCommsError = TransientDataCollector.CheckError();

                // An error already passed in wins; the collector's error is used only when the
                // caller had none.
                if (!delayCommsError.IsNoError && commsError.IsNoError)
                {
                    commsError = delayCommsError;
                }
            }
            return commsError;
        }

        /// <summary>
        /// Hands this step to the collector's Complete and then clears the field, so the
        /// StopTransientDataAcquisition call in PerformStep's finally block finds nothing left to
        /// stop. As in CheckTransientDataAcquisition, an earlier error takes priority.
        /// </summary>
        protected ActualCommsError CompleteTransientDataAcquisition(ActualCommsError commsError)
        {
            if (TransientDataCollector != null)
            {
                // The status shows storing text while Complete runs.
                ShowStatusTextOnly(Resources.StoringTransientData);

                ActualCommsError transientCommsError = TransientDataCollector.Complete(this);

                TransientDataCollector = null;

                if (!transientCommsError.IsNoError && commsError.IsNoError)
                {
                    commsError = transientCommsError;
                }
            }
            return commsError;
        }
        /// <summary>
        /// Abandons a collector that was not completed. It does nothing once Complete has run,
        /// because that clears the field.
        /// </summary>
        protected void StopTransientDataAcquisition()
        {
            if (TransientDataCollector != null)
            {
                TransientDataCollector.Stop();
                TransientDataCollector = null;
            }
        }

        protected override ActualCommsError InitializeParametersForRun()
        {
            ActualCommsError commsError = ActualCommsError.NoError;

            using (Transaction.On(Step))
            {
                // The point count is written inside a transaction on Step, which is the same
                // pattern GetTableData uses when reading the wave scalars.
                PointCount = GetActualPointCount(FullDecade.No);
            }

            UpdateStepTerminationType();

            return commsError;
        }

        /// <summary>
        /// Each command is sent only while CheckContinue accepts the previous result, so the first
        /// failure skips everything after it. Any running oscillation is stopped before the motor
        /// mode, zero set point and table are changed.
        /// </summary>
        protected override ActualCommsError SendInitialValues()
        {
            ActualCommsError commsError = _temperatureHandler.SendInitialTemperature();

            if (CheckContinue(commsError))
            {
                commsError = SendCommand(TA_ArOscillationType_e.ArOscillationStop, 0);
            }

            // Computed once so the motor mode, zero set point, table and amplitude command all use
            // the same motor variable.
            ArbitraryWaveMotorVariable motorVariable = MotorVariable;

            if (CheckContinue(commsError))
            {
                commsError = SendMotorMode(motorVariable);
            }

            // Send the motor control mode before the commands
            if (CheckContinue(commsError))
            {
                // Torque-driven waves start from zero torque; position-driven waves start from
                // zero velocity.
                commsError = (motorVariable == ArbitraryWaveMotorVariable.Torque) ?
                        Instrument.MotorControlBackground.SetTorque(0, CommsRequestFlags.AvoidInterruption) :
                        Instrument.MotorControlBackground.SetVelocity(0, CommsRequestFlags.AvoidInterruption);
            }

            if (CheckContinue(commsError))
            {
                // The upload also returns the table's peak in display units, which
                // CalculateAmplitude turns into the amplitude.
                commsError = SendTable(motorVariable, out double maxValue);

                if (CheckContinue(commsError))
                {
                    // The motor variable's enum value is sent directly as the command code, with
                    // the amplitude in torque or displacement units.
                    commsError = SendCommand((TA_ArOscillationType_e)motorVariable, CalculateAmplitude(maxValue));
                }

                // One table cycle then spans the whole duration; for example, a MaxTime of 20
                // gives 0.05. A zero duration skips the command and avoids dividing by zero.
                if (CheckContinue(commsError) && MaxTime > 0)
                {
                    commsError = SendCommand(TA_ArOscillationType_e.ArOscillationFrequency, 1 / MaxTime);
                }

                if (CheckContinue(commsError))
                {
                    // This is the only temperature read; GetTemperature reuses the value for every
                    // point.
                    commsError = ReadTemperature();
                }
            }

            return commsError;
        }

        #endregion

        /// <summary>
        /// Converts the display-unit peak into base units, then turns stress into torque and strain
        /// or percent strain into displacement. Torque and displacement pass through unchanged
        /// after the unit conversion.
        /// </summary>
        private double CalculateAmplitude(double maxValue)
        {
            IVariableDisplay variable = GetVariable();

            double amplitude = variable.ConvertFromDisplay(maxValue, CalroVex.CommonComponents.ApplicationSupport.ApplicationHelper.VariablePreferences, null);
            switch (ControlledVariable)
            {
                case ControlledOscillationVariable.Stress:
                    amplitude = Instrument.StressToTorque(amplitude);
                    break;
                case ControlledOscillationVariable.Strain:
                    amplitude = Instrument.StrainToDisplacement(amplitude);
                    break;
                case ControlledOscillationVariable.PercentStrain:
                    amplitude = Instrument.PercentStrainToDisplacement(amplitude);
                    break;
            }

            return amplitude;
        }



        private ActualCommsError ReadTemperature()
        {
            ActualCommsError commsError = ActualCommsError.NoError;

            CommsReply<double> reply = Instrument.ReadTemperature();

            if (reply.IsNoError)
            {
                // Cached for GetTemperature; left unchanged when the read fails.
                Temperature = reply.Value;
            }
            else
            {
                commsError = reply.CommsError;
            }

            return commsError;
        }

        private double Temperature { get; set; }
        /// <summary>
        /// Set true at the start of PerformStep, so the finally block knows to resume the
        /// background.
        /// </summary>
        private bool BackgroundSuspended { get; set; }

        /// <summary>
        /// Builds an ARBSIG command from the command code and value, each formatted by
        /// CommsRequest.FormatValueForComms, and sends it without interruption.
        /// </summary>
        private ActualCommsError SendCommand(TA_ArOscillationType_e command, double value)
        {
            string commandString = $"ARBSIG {CommsRequest.FormatValueForComms((int)command)} {CommsRequest.FormatValueForComms(value)}";
            return Instrument.SendCommsRequest(commandString, CommsRequestFlags.AvoidInterruption);
        }

        /// <summary>
        /// Shows a status message while the table is sent, and suspends the background with true
        /// for the upload. The finally block resumes the background and clears the status even if
        /// the request throws.
        /// </summary>
        private ActualCommsError SendTable(ArbitraryWaveMotorVariable variable, out double maxValue)
        {
            StatusText1 = Resources.SendingArbitraryWaveform;
            double[] tableValues = GetTableData(out maxValue);

            // The request takes a List, so the table array is copied into one.
            List<double> tableData = new List<double>(tableValues);
            Instrument.SuspendBackground(true);

            try
            {
                var request = new ArbitraryWaveTableCommsRequest(variable, CommsRequestFlags.AvoidInterruption, Instrument)
                {
                    TableData = tableData
                };
                return request.Request();
            }
            finally
            {
                Instrument.ResumeBackground();
                StatusText1 = string.Empty;
            }
        }

        /// <summary>
        /// Builds the waveform from the wave scalars in the step's main bucket at 1024 points and
        /// discards the third output. It is used both to upload the table and to validate the peak.
        /// </summary>
        private double[] GetTableData(out double maxValue)
        {
            double[] tableValues;

            using (Transaction.On(Step))
            {
                // Runs inside a transaction on Step, as InitializeParametersForRun does.
                ArbyWaveHdlr.BuildArbyWaveNormal(Step.ScalarPool.MainBucket, out tableValues, out maxValue, out _, 1024);
            }

            return tableValues;
        }

        protected override ActualCommsError PerformStep()
        {
            ActualCommsError commsError;
            try
            {
                // Suspend the background here - background will have been started in file notify
                BackgroundSuspended = true;

                // Make sure final background is suspended, so we do not lose any transient data we are collecting
                Instrument.SuspendBackground(false);

                // Start collecting data at the start of the run
                commsError = StartTransientDataAcquisition();

                // Start off with the time left being the total step duration.
                InitializeTimeLeftDisplay();

                if (CheckContinue(commsError))
                {
                    if (CheckContinue(commsError))
                    {
                        commsError = SendCommand(TA_ArOscillationType_e.ArOscillationStartImmediately, MaxTime);
                        // The send result passes through OnMotorCommandSent, which returns the
                        // error that is kept.
                        commsError = OnMotorCommandSent(commsError);
                    }

                    StoreStartTime();  // Important to store start time after motor comand sent.

                    if (CheckContinue(commsError))
                    {
                        // Diagnostics are collected only when the temperature control offers
                        // signals or the magnetorheology accessory is active.
                        if (Instrument.TemperatureControlInternal.AvailableDiagnosticSignals != DiagnosticSignals.None ||
                            RunTrail.IsAccessoryActive(ArAccessoryType.MagnetoRheology, false))
                        {
                            DiagnosticDataCollector = new DiagnosticDataCollector(CommsRequestFlags.AvoidInterruption, this);
                            DiagnosticDataCollector.StartCollection();
                        }

                        commsError = WaitUntilEndOfStep();

                        if (DiagnosticDataCollector != null)
                        {
                            DiagnosticDataCollector.StopCollection();
                            // The diagnostic data is attached to the transient collector before
                            // CompleteTransientDataAcquisition runs.
                            TransientDataCollector.DiagnosticData = DiagnosticDataCollector.DiagnosticData;
                            DiagnosticDataCollector = null;
                        }
                    }

                    // If anything went wrong abort the oscillation.
                    AbortOscillation();
                    // The collector is completed even when the wait failed, and its error is kept
                    // only if no earlier error exists.
                    commsError = CompleteTransientDataAcquisition(commsError);
                    CopyTerminationReasonToAllZones(DetermineTerminationReason(commsError));
                }
            }
            finally
            {
                // Repeating the stop here means an exception anywhere above still halts the wave
                // and abandons an uncompleted collector.
                AbortOscillation();
                StopTransientDataAcquisition();

                if (BackgroundSuspended)
                {
                    Instrument.ResumeBackground();
                }

                // The collector is non-null here only if the normal cleanup after the wait did not
                // run.
                if (DiagnosticDataCollector != null)
                {
                    DiagnosticDataCollector.StopCollection();
                }

                ResultsFileAr resultsFile = ResultsFile as ResultsFileAr;
                if (resultsFile != null)
                {
                    // Zone-added view updates are re-enabled on the results file whenever it is a
                    // ResultsFileAr.
                    resultsFile.SuppressViewsOnZoneAdded = false;
                }
            }


            return commsError;
        }

        /// <summary>
        /// First waits for the collector's window with a limit of 10000, then waits from
        /// StepStartTime for (GetActualDuration() + 10) * 1000. For example, 30 of wave time gives
        /// a limit of 40000. Equilibrium termination is excluded from the wait.
        /// </summary>
        private ActualCommsError WaitUntilEndOfStep()
        {
            ActualCommsError commsError;

            StatusText1 = Resources.CollectingData;

            // Unfortunately, we need to wait for the SIG comamnd to get to the point where the data collector window gets defined before we start the 
            // espError check, because Ar's firmware is shamefully unaware of the difference between an RProbe and a disposable plate, so it sends out a 
            // ESP_RPROBE_NOT_STATIONARY when you do things like SigA or SigR without having previously zero'ed the gap.  Disposable plates are  
            // way more stationary than an r probe. 
            commsError = TransientDataCollector.FindDataCollectorWindow(out _, 10000);

            if (CheckContinue(commsError))
            {
                using (ArbitraryWaveWaitHandler handler = new ArbitraryWaveWaitHandler(TransientDataCollector, Instrument))
                {
                    WaitTerminationReason reason = WaitForTime(handler, (this.GetActualDuration() + 10) * 1000, this.StepStartTime, StepTerminationTypes.AllExceptEquilibrium);
                    // An Error result uses the handler's data-collection failure; any other
                    // non-success reason is wrapped in a new comms error.
                    if (reason == WaitTerminationReason.Error)
                    {
                        commsError = handler.DataCollectionFailReason;
                    }
                    else if (reason != WaitTerminationReason.Success)
                    {
                        commsError = new ActualCommsError(reason);
                    }
                }
            }
            return commsError;
        }

        /// <summary>
        /// Builds the table to find its peak, converts the peak to base units and then to torque or
        /// displacement, and checks it against a range scalar and a peak scalar chosen by the
        /// controlled variable. Torque and stress use the oscillatory torque range. Every other
        /// value, including plain displacement, uses the oscillatory displacement range.
        /// </summary>
        private string CheckControlledVariableParameters()
        {
            Guid peakVariableId;
            Guid waveVariableId;

            IVariableDisplay variable = GetVariable();

            GetTableData(out double maxVariableValue);
            maxVariableValue = variable.ConvertFromDisplay(maxVariableValue, CalroVex.CommonComponents.ApplicationSupport.ApplicationHelper.VariablePreferences, null);

            if (ControlledVariable == ControlledOscillationVariable.Torque ||
                ControlledVariable == ControlledOscillationVariable.Stress)
            {
                waveVariableId = RheologyScalarIds.ProcedureOscillatoryTorque;
                if (ControlledVariable == ControlledOscillationVariable.Stress)
                {
                    maxVariableValue = Instrument.StressToTorque(maxVariableValue);
                    peakVariableId = ARScalarIds.ArProcedurePeakStress;
                }
                else
                {
                    peakVariableId = ARScalarIds.ArProcedurePeakTorque;
                }
            }
            else
            {
                waveVariableId = RheologyScalarIds.ProcedureOscillatoryDisplacement;

                if (ControlledVariable == ControlledOscillationVariable.Strain)
                {
                    maxVariableValue = Instrument.StrainToDisplacement(maxVariableValue);
                    peakVariableId = ARScalarIds.ArProcedurePeakStrain;
                }
                else if (ControlledVariable == ControlledOscillationVariable.PercentStrain)
                {
                    maxVariableValue = Instrument.PercentStrainToDisplacement(maxVariableValue);
                    peakVariableId = ARScalarIds.ArProcedurePeakPercentStrain;
                }
                else
                {
                    peakVariableId = ARScalarIds.ArProcedurePeakDisplacement;
                }
            }

            return StepParameterChecker.GetFullErrorMessage(StepParameterChecker.CheckParameterValueInRange(
                maxVariableValue,
                waveVariableId,
                peakVariableId,
                this), this);
        }

        protected override CommsReply<double> GetRequiredTemperature()
        {
            return _temperatureHandler.GetRequiredTemperature();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Torque and stress map to Torque, and displacement, strain and percent strain map to
        /// Position. Any other value keeps the Torque default.
        /// </summary>
        private ArbitraryWaveMotorVariable MotorVariable
        {
            get
            {
                ArbitraryWaveMotorVariable variable = ArbitraryWaveMotorVariable.Torque;
                switch (ControlledVariable)
                {
                    case ControlledOscillationVariable.Torque:
                    case ControlledOscillationVariable.Stress:
                        variable = ArbitraryWaveMotorVariable.Torque;
                        break;

                    case ControlledOscillationVariable.Displacement:
                    case ControlledOscillationVariable.Strain:
                    case ControlledOscillationVariable.PercentStrain:
                        variable = ArbitraryWaveMotorVariable.Position;
                        break;
                }
                return variable;
            }
        }

        /// <summary>
        /// Returns null for a controlled variable not listed in the switch.
        /// </summary>
        private IVariableDisplay GetVariable()
        {
            IVariableDisplay variable = null;
            switch (ControlledVariable)
            {
                case ControlledOscillationVariable.Torque:
                    variable = VariablesHandler.GetVariable(VariableConstants.Torque);
                    break;

                case ControlledOscillationVariable.Stress:
                    variable = VariablesHandler.GetVariable(VariableConstants.Stress);
                    break;
                case ControlledOscillationVariable.Displacement:
                    variable = VariablesHandler.GetVariable(VariableConstants.Displacement);
                    break;
                case ControlledOscillationVariable.Strain:
                    variable = VariablesHandler.GetVariable(RheologyVariableConstants.ProcedureOscillatoryStrain);
                    break;
                case ControlledOscillationVariable.PercentStrain:
                    variable = VariablesHandler.GetVariable(RheologyVariableConstants.ProcedureOscillatoryStrainPercent);
                    break;
            }
            return variable;
        }
        public bool IsTemperatureRampStep => false;
        /// <summary>
        /// Read from the procedure's inherit-temperature scalar as an integer and cast to the enum.
        /// </summary>
        public TemperatureInherit TemperatureInherit => (TemperatureInherit)GetIntParameter(RheologyScalarIds.ProcedureInheritTemperature);
    }

    #endregion
}
