using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// Cless used when the controlled variable is Strain, Strain% or Displacement  and the controlling variable is Time or Angle.
    /// </summary>
    internal abstract class StrainControlledVariable : OscillationControlledVariable
    {
        #region Fields
        /// <summary>
        /// Number of tries sent to the instrument with SET OTRIES; the setter keeps it at least 1.
        /// </summary>
        private int _numberOfTries;
        /// <summary>
        /// Transducer torque maximum divided by the harmonic total multiplier, set once in
        /// Initialize.
        /// </summary>
        private double _maxTorque;
        private double _initialTorque;
        /// <summary>
        /// NaN until the first SetAmplitudeInstrumentUnits call; after that it holds the last
        /// displacement sent.
        /// </summary>
        private double _requiredDisplacement = double.NaN;
        private double _lastFrequency = double.NaN;
        /// <summary>
        /// Communications error from sending the carried-over torque in UpdateTorque.
        /// </summary>
        private ActualCommsError _torqueCommsError = ActualCommsError.NoError;
        #endregion

        #region Constructors

        /// <summary>
        /// Class constructor - initialize all instance variables using the range for scalars from motor descriptor.
        /// </summary>
        /// <param name="step">Step being performed.</param>
        protected StrainControlledVariable(OscillationStep step)
            : base(step)
        {
            // NaN means no strain-based amplitude has been sent yet; SetDisplacementIfGapChanged
            // returns without doing anything while AmplitudeValueSent is NaN.
            AmplitudeValueSent = double.NaN;
            GapValueUsed = double.NaN;
            Initialize();
        }

        /// <summary>
        /// Class constructor to eliminate warnings in mock class.
        /// </summary>
        protected StrainControlledVariable()
        {
            AmplitudeValueSent = double.NaN;
            GapValueUsed = double.NaN;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets settings for strain rate control.  If null, strain rate control is not in use.
        /// </summary>
        /// <value>
        /// The strain rate settings.
        /// </value>
        public IStrainRateSettings StrainRateSettings {get;set;}

        /// <summary>
        /// Gets or sets the number of tries to perform the controlled strain.
        /// </summary>
        /// <value>
        /// The try count.
        /// </value>
        /// <exception cref="System.ArgumentException">The value is less than the minimum.</exception>
        protected int TryCount
        {
            get { return _numberOfTries; }

            set
            {
                // Rejects values below 1 with ArgumentException before the field changes.
                CheckParameter.ForMinimum(value, 1);
                _numberOfTries = value;
            }
        }

        /// <summary>
        /// Gets the maximum torque that is smaller than the maximum torque of the transducer.
        /// </summary>
        /// <value>
        /// The maximum torque.
        /// </value>
        protected double MaxTorque
        {
            get { return _maxTorque; }
        }

        /// <summary>
        /// Gets or sets the initial torque used to determine how much to adjust the amplitude.
        /// </summary>
        /// <value>
        /// The initial torque.
        /// </value>
        protected double InitialTorque
        {
            get { return _initialTorque; }
            set { _initialTorque = value; }
        }

        /// <summary>
        /// Gets or sets the last frequency used for calculating the new estimated parameters.
        /// </summary>
        /// <value>
        /// The last frequency.
        /// </value>
        protected double LastFrequency
        {
            get { return _lastFrequency; }
            set { _lastFrequency = value; }
        }

        /// <summary>
        /// Gets the required displacement.
        /// </summary>
        /// <value>
        /// The required displacement.
        /// </value>
        protected double RequiredDisplacement
        {
            get { return _requiredDisplacement; }
        }

        /// <summary>
        /// Gets or sets the amplitude value sent.
        /// </summary>
        /// <value>
        /// The amplitude value sent.
        /// </value>
        protected double AmplitudeValueSent
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the gap value which was used to calculate displacement from strain.
        /// </summary>
        /// <value>
        /// The gap value used.
        /// </value>
        private double GapValueUsed
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the ID of the displacement scalar.
        /// </summary>
        /// <value>
        /// The displacement id.
        /// </value>
        public virtual Guid DisplacementId
        {
            get
            {
                return OscillationStep.OscDisplacementId;
            }
        }

        /// <summary>
        /// Gets the ID of the displacement scalar at the end of a multiple point ramp.
        /// </summary>
        /// <value>
        /// The end displacement id.
        /// </value>
        public virtual Guid EndDisplacementId
        {
            get
            {
                return OscillationStep.EndOscDisplacementId;
            }
        }

        /// <summary>
        /// Gets the ID of the displacement increment scalar.
        /// </summary>
        /// <value>
        /// The displacement increment id.
        /// </value>
        public virtual Guid DisplacementIncrementId
        {
            get
            {
                return OscillationStep.OscDisplacementIncrementId;
            }
        }

        /// <summary>
        /// Gets the ID of the discrete displacements array.
        /// </summary>
        /// <value>
        /// The discrete displacements id.
        /// </value>
        public virtual Guid DiscreteDisplacementsId
        {
            get
            {
                return OscillationStep.OscDiscreteDisplacementsId;
            }
        }

        /// <summary>
        /// Gets the ID of the strain scalar.
        /// </summary>
        /// <value>
        /// The strain id.
        /// </value>
        public virtual Guid StrainId
        {
            get
            {
                return OscillationStep.OscStrainId;
            }
        }

        /// <summary>
        /// Gets the ID of the strain scalar at the end of a multiple point ramp.
        /// </summary>
        /// <value>
        /// The end strain id.
        /// </value>
        public virtual Guid EndStrainId
        {
            get
            {
                return OscillationStep.EndOscStrainId;
            }
        }

        /// <summary>
        /// Gets the ID of the strain increment scalar.
        /// </summary>
        /// <value>
        /// The strain increment id.
        /// </value>
        public virtual Guid StrainIncrementId
        {
            get
            {
                return OscillationStep.OscStrainIncrementId;
            }
        }

        /// <summary>
        /// Gets the ID of the discrete strains array.
        /// </summary>
        /// <value>
        /// The discrete strains id.
        /// </value>
        public virtual Guid DiscreteStrainsId
        {
            get
            {
                return OscillationStep.OscDiscreteStrainsId;
            }
        }

        /// <summary>
        /// Gets the ID of the strain percent scalar.
        /// </summary>
        /// <value>
        /// The strain percent id.
        /// </value>
        public virtual Guid StrainPercentId
        {
            get
            {
                return OscillationStep.OscStrainPercentId;
            }
        }

        /// <summary>
        /// Gets the ID of the strain percent scalar at the end of a multiple point ramp.
        /// </summary>
        /// <value>
        /// The end strain percent id.
        /// </value>
        public virtual Guid EndStrainPercentId
        {
            get
            {
                return OscillationStep.EndOscStrainPercentId;
            }
        }

        /// <summary>
        /// Gets the ID of the strain percent increment scalar.
        /// </summary>
        /// <value>
        /// The strain percent increment id.
        /// </value>
        public virtual Guid StrainPercentIncrementId
        {
            get
            {
                return OscillationStep.OscStrainPercentIncrementId;
            }
        }

        /// <summary>
        /// Gets the ID of the discrete strain percents array.
        /// </summary>
        /// <value>
        /// The discrete strain percents id.
        /// </value>
        public virtual Guid DiscreteStrainPercentsId
        {
            get
            {
                return OscillationStep.OscDiscreteStrainPercentsId;
            }
        }

        #endregion

        #region Inherited Methods

        /// <summary>
        /// Set the amplitude value in instrument units (radians or meters).  No converstion is done.
        /// Convert the value to the units required for the controlled variable and send this to the instrument.
        /// Then store the requiredDisplacement argument in a member.
        /// </summary>
        /// <param name="value">Amplitude value in radians or meters.</param>
        /// <returns>The first occurring communications error, otherwise ActualCommsError.NoError.</returns>
        public override ActualCommsError SetAmplitudeInstrumentUnits(double value)
        {
            // Stored before sending, so it holds the requested value even if the send fails.
            _requiredDisplacement = value;
            ActualCommsError error;
            if (Step != null)
            {
                error = Step.BeforeMotorCommandSent();
                // The motor command is sent only when the step allows continuing after the
                // pre-command hook; its result goes through OnMotorCommandSent.
                if (Step.CheckContinue(error))
                {
                    error = Step.Instrument.SendNewValue(
                        "SET OAMP",
                        value,
                        CommsRequestFlags.DoNotSerialize);
                    error = Step.OnMotorCommandSent(error);
                }
            }
            else
            {
                error = ActualCommsError.NoError;
            }
            return error;
        }

        /// <summary>
        /// Set the amplitude value in the units selected for this specific object (instrument sends back displacement).
        /// </summary>
        /// <param name="value">Amplitude in corrrect unit type.</param>
        /// <returns>The first occurring communications error, otherwise ActualCommsError.NoError.</returns>
        public override ActualCommsError SetAmplitudeEnteredUnits(double value)
        {
            if (Step != null)
            {
                ActualCommsError error = ActualCommsError.NoError;

                double displacement = value;

                switch (Step.Controlling)
                {
                    case ControlledOscillationVariable.Displacement:
                    case ControlledOscillationVariable.StrainRate:
                        // Do not need to convert for strain rate because the 
                        // displacement of the probe has already been calculated in 
                        // the step override code.
                        displacement = value;
                        break;

                    case ControlledOscillationVariable.Strain:
                    case ControlledOscillationVariable.PercentStrain:
                        // Strain needs the current gap to become a displacement; a failed gap read
                        // returns the comms error and nothing is sent.
                        CommsReply<GapValue> readGap = Step.ReadGap();
                        error = readGap.CommsError;
                        if (error.IsNoError)
                        {
                            displacement = (Step.Controlling == ControlledOscillationVariable.Strain) ?
                                ArInstrumentConversion.StrainToDisplacement(value, readGap.Value, Step.Instrument) :
                                ArInstrumentConversion.PercentStrainToDisplacement(value, readGap.Value, Step.Instrument);

                            // For displacement in strain mode.
                            AmplitudeValueSent = value;
                            // Saved with the strain so later points can tell when the gap has
                            // moved and the displacement must be recalculated.
                            GapValueUsed = readGap.Value.InstrumentGap;
                        }
                        break;
                }

                return (error.IsNoError) ?
                    SetAmplitudeInstrumentUnits(displacement) :
                    error;
            }
            // else
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Get the value in instrument units (m or rad) used for the required displacement value.
        /// The instrument sends back a displacement value, convert it depending on the controlled variable.
        /// </summary>
        /// <returns>Displacement, torque or stress used for the required displacement in instrument units.</returns>
        public override double GetAmplitudeInstrumentUnits()
        {
            return GetAmplitudeInstrumentUnits(DisplacementId, StrainId, StrainPercentId);
        }

        /// <summary>
        /// Gets the end amplitude in instrument units.
        /// </summary>
        /// <returns>
        /// The amplitude in instrument units.
        /// </returns>
        /// <exception cref="System.ArgumentException">Unit instance is unknown.</exception>
        public override double GetEndAmplitudeInstrumentUnits()
        {
            return GetAmplitudeInstrumentUnits(
                EndDisplacementId, EndStrainId, EndStrainPercentId);
        }

        /// <summary>
        /// Get the value from the step which is used for the controlling unit 
        /// parameter.
        /// </summary>
        /// <returns>
        /// Displacement, Torque or Stress for the amplitude in entered units.
        /// </returns>
        /// <exception cref="System.ArgumentException">Unit instance is unknown.</exception>
        public override double GetAmplitudeEnteredUnits()
        {
            return GetAmplitudeEnteredUnits(
                DisplacementId, StrainId, StrainPercentId);
        }

        /// <summary>
        /// Gets the end amplitude in entered units.
        /// </summary>
        /// <returns>
        /// The amplitude in entered units.
        /// </returns>
        /// <exception cref="System.ArgumentException">Unit instance is unknown.</exception>
        public override double GetEndAmplitudeEnteredUnits()
        {
            return GetAmplitudeEnteredUnits(
                EndDisplacementId, EndStrainId, EndStrainPercentId);
        }

        /// <summary>
        /// Gets the amplitude increment in entered units.
        /// </summary>
        /// <returns>
        /// The amplitude in entered units.
        /// </returns>
        /// <exception cref="System.ArgumentException">Unit instance is unknown.</exception>
        public override double GetAmplitudeIncrementEnteredUnits()
        {
            return GetAmplitudeEnteredUnits(
                DisplacementIncrementId, StrainIncrementId, StrainPercentIncrementId);
        }

        /// <summary>
        /// Gets the discrete varible at the index.  The type is according to the 
        /// instance of this class.
        /// </summary>
        /// <param name="index">Index at which to return the value.</param>
        /// <returns>Value at the index in entered units of the instance type.</returns>
        /// <exception cref="System.ArgumentException">Unit instance is unknown.</exception>
        public override double GetDiscreteAmplitude(int index)
        {
            ControlledOscillationVariable controlling = Step.Controlling;
            double value = double.NaN;

            // Any other controlling variable, such as StrainRate, returns NaN.
            switch (controlling)
            {
                case ControlledOscillationVariable.Displacement:
                    value = Step.GetParameter(DiscreteDisplacementsId, index);
                    break;

                case ControlledOscillationVariable.Strain:
                    value = Step.GetParameter(DiscreteStrainsId, index);
                    break;

                case ControlledOscillationVariable.PercentStrain:
                    value = Step.GetParameter(DiscreteStrainPercentsId, index);
                    break;
            }

            return value;
        }

        /// <summary>
        /// Gets the discrete amplitude in instrument units at the index.  The type 
        /// is according to the instance of this class.
        /// </summary>
        /// <param name="index">Index at which to return the value.</param>
        /// <returns>
        /// Value at the index in instrument units of the instance type.
        /// </returns>
        /// <exception cref="System.ArgumentException">Unit instance is unknown.</exception>
        public override double GetDiscreteAmplitudeInstrumentUnits(int index)
        {
            ControlledOscillationVariable controlling = Step.Controlling;
            double value = double.NaN;

            switch (controlling)
            {
                case ControlledOscillationVariable.Displacement:
                    value = Step.GetParameter(DiscreteDisplacementsId, index);
                    break;

                case ControlledOscillationVariable.Strain:
                    // This overload takes no gap, unlike the gap-based conversion used when
                    // sending values.
                    value = ArInstrumentConversion.StrainToDisplacement(
                        Step.GetParameter(DiscreteStrainsId, index),
                        Step.Instrument);
                    break;

                case ControlledOscillationVariable.PercentStrain:
                    value = ArInstrumentConversion.PercentStrainToDisplacement(
                        Step.GetParameter(DiscreteStrainPercentsId, index),
                        Step.Instrument);
                    break;
            }

            return value;
        }

        /// <summary>
        /// Check the displacement result to see if it meets requirements.
        /// </summary>
        /// <param name="displacement">Displacement to check.</param>
        /// <param name="gap">Gap at the time of the displacement.</param>
        /// <returns>Flag codes for to save in results indicating out of range or if the result is OK to save.</returns>
        public override ResultsValueStoredFlags CheckDisplacementResultValue(
            double displacement,
            GapValue gap)
        {
            // The measured displacement is compared with the last requested one, within the
            // tolerance from the oscillation options.
            double expectedDisplacement = GetRequiredDisplacement(gap);
            double tolerance = Step.Instrument.ExperimentOptionsInternal.OscillationOptions.DisplacementTolerance;
            return TestValueLimits.CheckValuePercentDifference(
                displacement,
                expectedDisplacement,
                tolerance,
                ResultsValueStoredFlags.OutOfRange);
        }

        /// <summary>
        /// Check the torque result to see if it meets requirements.
        /// </summary>
        /// <param name="torque">Torque to check.</param>
        /// <param name="harmonicNumber">Harmonic number to check.</param>
        /// <param name="harmonicProfile">Harmonic profile configured to check.</param>
        /// <returns>Flag codes for to save in results indicating out of range or if the result is OK to save.</returns>
        public override ResultsValueStoredFlags CheckOscillatoryTorqueResultValue(
            double torque,
            int harmonicNumber,
            HarmonicProfile harmonicProfile)
        {
            // Torque is not range-checked when strain is controlled, so every torque result is
            // accepted.
            return ResultsValueStoredFlags.None;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Set the torque to use in this step.  This also attempts to find the torque from
        /// stress using the gap.
        /// </summary>
        /// <param name="controllingTorque">Flag set to true if using torque, otherwise stress.</param>
        /// <param name="idTorque">ID of the torque scalar.</param>
        /// <param name="idStress">ID of the stress scalar.</param>
        /// <returns></returns>
        ///  <exception cref="System.ArgumentException">Unit id is unknown.</exception>
        protected ActualCommsError SetTorque(
            bool controllingTorque,
            Guid idTorque,
            Guid idStress)
        {
            if (Step != null)
            {
                double torque;
                if (controllingTorque)
                {
                    torque = Step.GetParameter(idTorque);
                }
                else
                {
                    double stress = Step.GetParameter(idStress);
                    CommsReply<GapValue> gapReply = Step.ReadGap();
                    // A failed gap read returns its error without sending any torque.
                    if (gapReply.IsNoError)
                    {
                        torque = ArInstrumentConversion.StressToTorque(
                            stress,
                            gapReply.Value,
                            Step.Instrument);
                    }
                    else
                    {
                        return gapReply.CommsError;
                    }

                }
                return SetTorque(torque);
            }
            // else
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Set the torque to use in this step.
        /// </summary>
        /// <param name="torque">Torque in instrument torque units.</param>
        /// <returns>The first occurring communications error, otherwise ActualCommsError.NoError.</returns>
        protected ActualCommsError SetTorque(double torque)
        {
            return (Step != null) ?
                Step.Instrument.SendNewValue(
                    "SET OTORQUE",
                    torque,
                    CommsRequestFlags.DoNotSerialize) :
                ActualCommsError.NoError;
        }

        /// <summary>
        /// Sets the minimum torque.
        /// </summary>
        /// <param name="minTorque">Minimum torque in instrument torque units.</param>
        /// <returns>
        /// The first occurring communications error, otherwise ActualCommsError.NoError.
        /// </returns>
        protected ActualCommsError SetMinTorque(double minTorque)
        {
            return (Step != null) ?
                Step.Instrument.SendNewValue(
                    "SET MINOTORQUE",
                    minTorque,
                    CommsRequestFlags.DoNotSerialize) :
                ActualCommsError.NoError;
        }

        /// <summary>
        /// Update parameters related to controlling strain.
        /// </summary>
        /// <param name="pointNumber">Point number to process.</param>
        /// <returns>The first occurring Comms error, otherwise, ActualCommsError.NoError.</returns>
        protected ActualCommsError UpdateControlledStrainParameters(int pointNumber)
        {
            // Set the number of tries and try to be smart about torque carryover if multi 
            // frequency.
            if (Step != null)
            {
                // Find out the controlling index for the number of tries.
                int actualPointNumber;
                _torqueCommsError = ActualCommsError.NoError;

                double torque = double.NaN;

                // In multi-frequency ramps the point number runs across all frequencies; dividing
                // by PointCount gives the amplitude index, e.g. point 7 with 3 frequencies is
                // index 2.
                if (Step.IsMultiFrequency)
                {
                    int frequencyNumber =
                        Step.FrequencyRamp.GetFrequencyNumberFromPointNumber(pointNumber);
                    actualPointNumber = pointNumber / Step.FrequencyRamp.PointCount;
                    // From the second amplitude on, torque is carried over from the same frequency
                    // at the previous amplitude, PointCount points earlier.
                    if (pointNumber > 0 && actualPointNumber > 0)
                    {
                        // We want to get the results matrix point that corresponds to our
                        //  current pointNumber.
                        if (Step.HowToSplitData == SplitOscillationData.Frequency)
                        {
                            // When data is split by frequency each frequency has its own matrix,
                            // indexed by amplitude number.
                            ResultsMatrix frequencyResults = Step.GetResults(frequencyNumber);
                            torque = UpdateTorque(frequencyResults, actualPointNumber - 1);
                        }
                        else
                        {
                            torque = UpdateTorque(
                                Step.Results,
                                pointNumber - Step.FrequencyRamp.PointCount);
                        }
                    }
                }
                else
                {
                    // Single frequency: the torque guess is the last stored point, or NaN when
                    // there are no results yet.
                    actualPointNumber = pointNumber;
                    if (Step.Results != null && Step.Results.PointCount > 0)
                    {
                        // Update the current torque guess from the results matrix.
                        torque = Step.Results.GetDouble(
                            VariableConstants.OscillatoryTorque,
                            Step.Results.PointCount - 1);
                    }
                }

                // The tries count is taken from the amplitude index, so subclasses can vary it per
                // amplitude.
                TryCount = GetNumberOfTries(actualPointNumber);
                ActualCommsError error = _torqueCommsError.IsNoError ?
                    SendNumberOfOscillationTries(TryCount) :
                    _torqueCommsError;
                if (error.IsNoError)
                {
                    error = UpdateDisplacement(pointNumber, torque);
                }

                return error;
            }
            //else
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Update the displacement using the new torque value.
        /// </summary>
        /// <param name="pointNumber">Number of the point in the ramp.</param>
        /// <param name="torque">Torque value.</param>
        /// <returns>The first occurring Comms error, otherwise, ActualCommsError.NoError.</returns>
        protected virtual ActualCommsError UpdateDisplacement(int pointNumber, double torque)
        {
            ActualCommsError error = ActualCommsError.NoError;
            // Only strain and percent strain depend on the gap; displacement control needs no
            // update.
            if (
                !AmplitudeVaries &&
                (Step.Controlling == ControlledOscillationVariable.Strain ||
                 Step.Controlling == ControlledOscillationVariable.PercentStrain))
            {
                error = SetDisplacementIfGapChanged(AmplitudeValueSent);
            }
            return error;
        }

        /// <summary>
        /// Update the torque needed.
        /// </summary>
        /// <param name="results">Results matrix used for reading the previous points.</param>
        /// <param name="pointNumber">Point number whose results we are
        /// using.</param>
        /// <returns>The torque read from the results, otherwise NaN.</returns>
        private double UpdateTorque(
            ResultsMatrix results,
            int pointNumber)
        {
            // Returns NaN without changing anything when the requested point has not been
            // recorded.
            if (results.PointCount > pointNumber)
            {
                double torque =
                    results.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

                // Save frequency for safety when calculating load.
                double frequency =
                    results.GetDouble(VariableConstants.Frequency, pointNumber);

                // Update the torque on the motor.
                ActualCommsError torqueError = SetTorque(torque);
                if (!torqueError.IsNoError)
                {
                    _torqueCommsError = torqueError;
                    return double.NaN;
                }

                // Also save the torque and the frequency for future updates.
                _initialTorque = torque;
                Step.FrequencyRamp.CurrentFrequency = frequency;
                LastFrequency = frequency;
                return torque;
            }
            //else
            return double.NaN;
        }

        /// <summary>
        /// Get the actual number of tries to try.
        /// </summary>
        /// <param name="actualPointNumber">Actual point number for which to get the number of tries.</param>
        /// <returns>The number of tries to use after evaluating options and point number.</returns>
        protected virtual int GetNumberOfTries(int actualPointNumber)
        {
            return Step.GetIntParameter(ARScalarIds.ARProcedureControlledStrainNumberOfTries);
        }

        /// <summary>
        /// Sends the number of oscillation tries.
        /// </summary>
        /// <param name="numberOfTriesToSet">The number of tries to
        /// set.</param>
        /// <returns>The first occurring Comms error, otherwise, ActualCommsError.NoError.</returns>
        protected virtual ActualCommsError SendNumberOfOscillationTries(int numberOfTriesToSet)
        {
            return Step.Instrument.SendNewValue(
                            "SET OTRIES",
                            numberOfTriesToSet,
                            CommsRequestFlags.DoNotSerialize);
        }

        /// <summary>
        /// If this can start at the last torque and frequency from the last step, then return 
        /// results and true, otherwise return false and leave outputs undefined.
        /// </summary>
        /// <param name="torque">Output torque.</param>
        /// <param name="frequency">Output frequency.</param>
        /// <returns>True if parameters were obtained from previous step.</returns>
        protected bool GetLastTorqueFromPreviousStep(out double torque, out double frequency)
        {
            torque = 0.0;
            frequency = 0.0;

            bool success = false;
            if (Step.GetStartingGuessFromPreviousStep)
            {
                // The previous step is disposed by the using block; only values copied out of its
                // results are kept.
                using (ProcedureStep s = Step.Instrument.GetLastStepOfSameType(Step.Step))
                {
                    OscillationStep previousOscStep = s as OscillationStep;
                    if (previousOscStep != null)
                    {
                        if (previousOscStep.SupportsStartingGuessFromPreviousStep && previousOscStep.ControllingStrain)
                        {
                            // Get results matrix based on previous step
                            IResultsZone zone = Step.ResultsFile.GetZoneFromProcedureId(previousOscStep.StepId);

                            // Both torque and frequency must be present and there must be at least
                            // one point; otherwise the outputs stay 0 and false is returned.
                            if ((zone != null) &&
                                zone.Matrix.ContainsVariable(VariableConstants.OscillatoryTorque) &&
                                zone.Matrix.ContainsVariable(VariableConstants.Frequency))
                            {
                                int lastPointNumber = zone.Matrix.PointCount - 1;

                                if (lastPointNumber >= 0)
                                {
                                    torque = zone.Matrix.GetDouble(VariableConstants.OscillatoryTorque, lastPointNumber);
                                    frequency = zone.Matrix.GetDouble(VariableConstants.Frequency, lastPointNumber);
                                    success = true;
                                }
                            }
                        }
                    }
                }
            }
            return success;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Gets the required displacement value.
        /// </summary>
        /// <param name="gap">The gap.</param>
        /// <returns></returns>
        protected virtual double GetRequiredDisplacement(GapValue gap)
        {
            return _requiredDisplacement;
        }

        /// <summary>
        /// Sets the displacement based on the controlling unit type.
        /// </summary>
        /// <param name="idDisplacement">The id displacement.</param>
        /// <param name="idStrain">The id strain.</param>
        /// <param name="idPercentStrain">The id percent strain.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">Unit instance is unknown.</exception>
        protected ActualCommsError SetDisplacement(
            Guid idDisplacement,
            Guid idStrain,
            Guid idPercentStrain)
        {
            ControlledOscillationVariable controlling = Step.Controlling;
            double displacement;
            ActualCommsError error = ActualCommsError.NoError;

            // An overridden initial value takes priority over every controlling type and is used
            // as a displacement without conversion.
            if (Step.DoOverrideInitialControlledValue)
            {
                displacement = Step.OverriddenInitialControlledValue;
            }
            else if (controlling == ControlledOscillationVariable.StrainRate)
            {
                if (StrainRateSettings != null)
                {
                    displacement = StrainRateSettings.StrainRateDisplacement;
                }
                else
                {
                    // Strain rate without settings returns with nothing sent and no error.
                    return error;
                }
            }
            else if (controlling == ControlledOscillationVariable.Displacement)
            {
                displacement = Step.GetParameter(idDisplacement);
            }
            else
            {
                // Any controlling type other than displacement or strain rate is treated as
                // strain, using percent strain unless it is plain Strain.
                CommsReply<GapValue> gapReply = Step.ReadGap();
                error = gapReply.CommsError;

                if (error.IsNoError)
                {
                    double strain = Step.GetParameter(
                        (controlling == ControlledOscillationVariable.Strain) ?
                            idStrain : idPercentStrain);

                    displacement = CalculateDisplacementFromStrain(strain, gapReply.Value);
                }
                else
                {
                    return error;
                }
            }

            return (error.IsNoError) ? SetAmplitudeInstrumentUnits(displacement) : error;
        }


        /// <summary>
        /// Calculates the displacement from strain and sets it to the instrument if 
        /// the gap has changed greater than an acceptable amount.
        /// </summary>
        /// <param name="amplitudeEnteredUnits">Strain input value.</param>
        /// <returns>The first occurring communications error, otherwise ActualCommsError.NoError.</returns>
        /// <exception cref="System.ArgumentException">Conversion table not found for scalar id.</exception>
        protected ActualCommsError SetDisplacementIfGapChanged(
            double amplitudeEnteredUnits)
        {
            ControlledOscillationVariable controlling = Step.Controlling;
            if (double.IsNaN(amplitudeEnteredUnits))
            {
                return ActualCommsError.NoError;
            }
            CommsReply<GapValue> gapReply = Step.ReadGap();
            var error = gapReply.CommsError;
            if (error.IsNoError)
            {
                // Recalculates only if the gap moved past the threshold in ArGapControl, which
                // avoids resending the amplitude on every point.
                if (ArGapControl.HasGapChanged(
                        GapValueUsed,
                        gapReply.Value.InstrumentGap))
                {
                    double displacement = CalculateDisplacementFromStrain(amplitudeEnteredUnits, gapReply.Value);
                    return SetAmplitudeInstrumentUnits(displacement);
                }
                // else
                return ActualCommsError.NoError;
            }
            // else
            return error;
        }

        /// <summary>
        /// Performs the strain calculation.
        /// </summary>
        /// <param name="amplitudeEnteredUnits">The amplitude in entered units.</param>
        /// <param name="gapValue">The gap value.</param>
        /// <returns>Calculated displacement value.</returns>
        protected double CalculateDisplacementFromStrain(double amplitudeEnteredUnits,
            GapValue gapValue)
        {
            // Any type other than Strain is converted as percent strain, so callers must only pass
            // strain or percent strain.
            ControlledOscillationVariable controlling = Step.Controlling;
            double displacement =
                (controlling == ControlledOscillationVariable.Strain)
                    ? ArInstrumentConversion.StrainToDisplacement(amplitudeEnteredUnits,
                        gapValue, Step.Instrument)
                    : ArInstrumentConversion.PercentStrainToDisplacement(
                        amplitudeEnteredUnits,
                        gapValue, Step.Instrument);


            // Store information needed for future gap use.
            AmplitudeValueSent = amplitudeEnteredUnits;
            GapValueUsed = gapValue.InstrumentGap;
            return displacement;
        }

        /// <summary>
        /// Perform initialization of the class.
        /// </summary>
        private void Initialize()
        {
            double totalMultiplier = Step.HarmonicProfile.GetTotalMultiplier();

            bool found;
            // found is not checked; the range returned is used either way.
            DoubleRange range = Step.Instrument.Limits.GetRange(
                ScalarManager2.Instance.GetScalarDefinition(RheologyScalarIds.ProcedureOscillatoryTorque).RangeId,
                out found);
            // Divides by the harmonic multiplier so the sum of the harmonics stays within the
            // transducer range, e.g. max 0.2 with multiplier 2 gives 0.1.
            _maxTorque = range.Max / totalMultiplier;

            // A type of 0 means initial torque is entered directly; any other value converts
            // stress using the gap. If the gap read fails, InitialTorque keeps its default of 0.
            if (Step.GetIntParameter(ARScalarIds.ARProcedureInitialStressType) == 0)
            {
                InitialTorque = Step.GetParameter(ARScalarIds.ARProcedureInitialOscillatoryTorque);
            }
            else
            {
                double oscillatoryStress =
                    Step.GetParameter(ARScalarIds.ARProcedureInitialOscillatoryStress);
                CommsReply<GapValue> readGap = Step.ReadGap();
                if (readGap.IsNoError)
                {
                    InitialTorque = ArInstrumentConversion.StressToTorque(
                        oscillatoryStress,
                        readGap.Value,
                        Step.Instrument);
                }
            }
        }

        /// <summary>
        /// Determine the displacement based on controlling unit type.
        /// </summary>
        /// <param name="idDisplacement">Displacement unit id.</param>
        /// <param name="idStrain">Strain unit id.</param>
        /// <param name="idPercentStrain">Strain percent unit id.</param>
        /// <returns>Displacement corresponding to the controlling unit type in instrument units.</returns>
        protected double GetAmplitudeInstrumentUnits(Guid idDisplacement,
            Guid idStrain,
            Guid idPercentStrain)
        {
            ControlledOscillationVariable controlling = Step.Controlling;
            double displacement;
            if (controlling == ControlledOscillationVariable.Displacement)
            {
                displacement = Step.GetParameter(idDisplacement);
            }
            else
            {
                // Uses the gap-less conversion overload, unlike the values actually sent, which
                // use the measured gap.
                if (controlling == ControlledOscillationVariable.Strain)
                {
                    displacement = Step.GetParameter(idStrain);
                    displacement = ArInstrumentConversion.StrainToDisplacement(
                        displacement,
                        Step.Instrument);
                }
                else
                {
                    displacement = Step.GetParameter(idPercentStrain);
                    displacement = ArInstrumentConversion.PercentStrainToDisplacement(
                        displacement,
                        Step.Instrument);
                }
            }
            return displacement;
        }

        /// <summary>
        /// Gets the amplitude in entered units.
        /// </summary>
        /// <param name="idDisplacement">The id displacement.</param>
        /// <param name="idStrain">The id strain.</param>
        /// <param name="idPercentStrain">The id percent strain.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">Unit instance is unknown.</exception>
        protected double GetAmplitudeEnteredUnits(Guid idDisplacement,
            Guid idStrain,
            Guid idPercentStrain)
        {
            ControlledOscillationVariable controlling = Step.Controlling;
            double displacement = double.NaN;

            // Strain rate and other types return NaN.
            switch (controlling)
            {
                case ControlledOscillationVariable.Displacement:
                    displacement = Step.GetParameter(idDisplacement);
                    break;

                case ControlledOscillationVariable.Strain:
                    displacement = Step.GetParameter(idStrain);
                    break;

                case ControlledOscillationVariable.PercentStrain:
                    displacement = Step.GetParameter(idPercentStrain);
                    break;
            }

            return displacement;
        }
        #endregion
    }
}
