/*
 * Drives oscillation at a target strain by adjusting torque on the host side. The instrument is
 * told to make one try per point. PerformTries then repeatedly applies a torque, measures the
 * displacement and converts it to the controlled variable. It scales the torque by the ratio of
 * required to measured amplitude until the result is within a tolerance, a torque limit is
 * reached, or TryCount runs out. The last corrected torque becomes InitialTorque for the next
 * point, and DoOscillationPoint reduces it when the frequency has dropped. Per-try readings are
 * collected in a StrainTryInformation and can be attached to the stored point as a data matrix.
 */
using System;
using System.Diagnostics;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    internal class StrainPrecision : StrainControlledVariable
    {
        /// <summary>
        /// Collects the readings of intermediate tries for the point in progress, and is cleared at
        /// the start of each PerformTries call.
        /// </summary>
        private readonly StrainTryInformation _tryInformation;

        /// <summary>
        /// Target amplitude in the controlled variable's units. SendInitialValues and
        /// SetAmplitudeEnteredUnits set it, and GetRequiredDisplacement and GetTorqueForNextPoint
        /// compare against it.
        /// </summary>
        private double _requiredAmplitude;
        
        private static bool DisplayTryInformation
        {
            get { return true; }
        }
        
        /// <summary>
        /// Percentage of the required amplitude used to build the permitted error in
        /// GetTorqueForNextPoint.
        /// </summary>
        private double StrainTolerance { get { return Step.GetParameter(ARScalarIds.ARProcedureControlledStrainTolerance); } }

        /// <summary>
        /// When set, every intermediate try that needs a follow-up is stored as a result point of
        /// its own.
        /// </summary>
        private bool StoreAllTriesAsPoints { get { return Step.GetBoolParameter(ARScalarIds.ARProcedureStoreAllTriesAsPoints); } }

        /// <summary>
        /// When set, and tries are not already stored as points, the try history is attached to the
        /// final point as a data matrix.
        /// </summary>
        private bool StoreTryInformation { get { return Step.GetBoolParameter(ARScalarIds.ARProcedureStoreTryInformation); } }

        #region Construction
        public override OscillationStep.OscillationType OscillationType
        {
            get { return OscillationStep.OscillationType.Stress; }
        }

        public StrainPrecision(OscillationStep step)
            : base(step)
        {
            _tryInformation = new StrainTryInformation(step);

            Point = new ArStandardOscillationPoint(step, step.Instrument, false);

            // Must run after the base constructor so that a torque and frequency carried over from
            // a previous step can seed InitialTorque and LastFrequency.
            InitializeInitialTorque();
        }

        protected StrainPrecision()
        {
        }
        #endregion

        #region IOscillationControlledVariable Members
        /// <summary>
        /// The sequence stops at the first failing command. The order is oscillation type, standard
        /// values, starting torque, minimum torque, point settings, then the motor-command
        /// notification.
        /// </summary>
        public override ActualCommsError SendInitialValues()
        {
            ActualCommsError error = SetOscillationType();
            if (!error.IsNoError)
            {
                return error;
            }

            error = SendStandardValues();
            if (!error.IsNoError)
            {
                return error;
            }
            
            error = SetTorque(InitialTorque);
            if (!error.IsNoError)
            {
                return error;
            }

			error = SetMinTorque(LowerTorqueLimit);
			if (!error.IsNoError)
			{
				return error;
			}

			// Captures the target before any tries run, so that SetAmplitudeEnteredUnits only
			// needs to override it later.
			_requiredAmplitude = GetAmplitudeEnteredUnits();

            if (Point != null)
            {
                error = Point.SendInitialValues();
            }

			// When Point is null, error still holds the successful minimum-torque result, so this
			// check passes.
			if (!error.IsNoError)
			{
				return error;
			}

			error = Step.OnMotorCommandSent(error);

            return error;
        }

        /// <summary>
        /// MotorModeChanged is the reason that lets each wait continue. Any other reason ends the
        /// point with that reason as the error, except after the second wait when the ramp has
        /// already ended, where no error is raised.
        /// </summary>
        public override ActualCommsError DoOscillationPoint(int pointNumber)
        {
            ActualCommsError error;

            WaitTerminationReason reason = Step.WaitForNextPointSettings(pointNumber);

            if (reason == WaitTerminationReason.MotorModeChanged)
            {
                error = UpdateControlledStrainParameters(pointNumber);

                if (error.IsNoError)
                {
                    error = Step.SendSettingsToInstrument(pointNumber);

                    if (error.IsNoError)
                    {
                        reason = Step.WaitForNextPoint(pointNumber);

                        if (reason == WaitTerminationReason.MotorModeChanged)
                        {
                            double torque = InitialTorque;

							double frequency = Step.FrequencyRamp.CurrentFrequency;
							// Lowers the starting torque in proportion when the frequency falls.
							// For example, going from 10 Hz to 5 Hz halves InitialTorque.
							// LastFrequency is NaN when no earlier frequency is known, and then no
							// scaling is done.
							if (!double.IsNaN(LastFrequency) && frequency < LastFrequency)
							{
								torque *= frequency / LastFrequency;
							}
							LastFrequency = frequency;

                            error = PerformTries(pointNumber, torque);
                        }
                        else
                        {
                            if (!Step.IsRampEnded())
                            {
                                error = new ActualCommsError(reason);
                            }
                        }
                    }
                }
            }
            else
            {
                error = new ActualCommsError(reason);
            }

            return error;
        }

        /// <summary>
        /// Returns NoError without touching the instrument when Point is null. A failed SetTorque
        /// or DoPoint returns at once without storing a final point.
        /// </summary>
        public ActualCommsError PerformTries(int pointNumber, double startTorque)
        {
            ActualCommsError error = ActualCommsError.NoError;
            if (Point != null)
            {
                int tryNumber = 0;

                // Each requested torque is clamped between LowerTorqueLimit and MaxTorque before
                // it is sent, including corrected torques from earlier tries.
                DoubleRange torqueRange = new DoubleRange(LowerTorqueLimit, MaxTorque);
                double torque = startTorque;

                _tryInformation.Clear();

                for (int i = 0; i < TryCount; i++, tryNumber++)
                {
                    torque = torqueRange.LimitValue(torque);

                    error = SetTorque(torque);
                    if (!error.IsNoError)
                    {
                        return error;
                    }

                    // Keeps the torque that was actually applied, because torque is overwritten
                    // with the corrected value for the next try.
                    double appliedTorque = torque;

                    error = Point.DoPoint();
                    if (error.IsNoError)
                    {
                        double displacement = Point.GetOscillatoryDisplacement(0);
                        double amplitude = ConvertAmplitudeToControlledVariable(displacement, Point.GetGap(0));

                        bool anotherTryRequired;
                        torque = GetTorqueForNextPoint(i, _requiredAmplitude, amplitude, appliedTorque, out anotherTryRequired);
                        if (!anotherTryRequired)
                        {
                            break;
                        }

                        // Only intermediate tries are recorded here. The final accepted try is
                        // stored below as the real point.
                        if (i < TryCount - 1)
                        {
                            if (DisplayTryInformation)
                            {
                                _tryInformation.AddTry(appliedTorque, displacement, Point.GetGap(0).InstrumentGap);
                            }

                            if (StoreAllTriesAsPoints)
                            {
                                Step.StoreStandardOscillationResults(pointNumber, true);
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                if (error.IsNoError)
                {
                    // Stores the last measured try as the point's result, whether it met tolerance
                    // or the try count ran out.
                    error = Step.StoreStandardOscillationResults(pointNumber, false);
                    if (error.IsNoError)
                    {
                        if (StoreTryInformation && !StoreAllTriesAsPoints)
                        {
                            // Adds the final try using the measured oscillatory torque, unlike the
                            // intermediate entries, which use the applied torque.
                            _tryInformation.AddTry(Point.GetOscillatoryTorque(0), Point.GetOscillatoryDisplacement(0), Point.GetGap(0).InstrumentGap);
                            ResultsMatrix mat = _tryInformation.StoreData();
                            Step.Results.AddPointAttachment(pointNumber, new Attachment(AttachmentType.Data, (IWritable)mat, AttachmentVisualNotification.PostPointNumberUpdate, ArPointDataDefinitions.PointGraphTypeStrainTryInformation));
                        }

						// Carries the corrected torque, which is one step beyond the last applied
						// value, forward as the starting torque for the next point.
						InitialTorque = torque;
                    }
                }
            }
            
            return error;
        }

        
        /// <summary>
        /// Updates the local target as well as the base setting, so that the next PerformTries aims
        /// at the new amplitude.
        /// </summary>
        public override ActualCommsError SetAmplitudeEnteredUnits(double value)
        {
            _requiredAmplitude = value;

            return base.SetAmplitudeEnteredUnits(value);
        }

        /// <summary>
        /// Always asks the instrument for a single try, because the iteration over torque is done
        /// in PerformTries.
        /// </summary>
        protected override ActualCommsError SendNumberOfOscillationTries(int numberOfTries)
        {
            return base.SendNumberOfOscillationTries(1);
        }

        /// <summary>
        /// Converts the target to displacement for Strain and PercentStrain. For any other
        /// controlling variable the stored amplitude is returned unchanged.
        /// </summary>
        protected override double GetRequiredDisplacement(GapValue gap)
        {
            switch (Step.Controlling)
            {
                case ControlledOscillationVariable.Strain:
                    return ArInstrumentConversion.StrainToDisplacement(_requiredAmplitude, gap, Step.Instrument);

                case ControlledOscillationVariable.PercentStrain:
                    return ArInstrumentConversion.PercentStrainToDisplacement(_requiredAmplitude, gap, Step.Instrument);
            }

            return _requiredAmplitude;
        }

        /// <summary>
        /// Reverse of GetRequiredDisplacement. It turns a measured displacement into the same units
        /// as _requiredAmplitude so the two can be compared directly.
        /// </summary>
        private double ConvertAmplitudeToControlledVariable(double amplitude, GapValue gap)
        {
            double convertedAmplitude;
            
            switch (Step.Controlling)
            {
                case ControlledOscillationVariable.Strain:
                    convertedAmplitude = ArInstrumentConversion.DisplacementToStrain(amplitude, gap, Step.Instrument);
                    break;
                    
                case ControlledOscillationVariable.PercentStrain:
                    convertedAmplitude = ArInstrumentConversion.DisplacementToPercentStrain(amplitude, gap, Step.Instrument);
                    break;
                    
                default:
                    convertedAmplitude = amplitude;
                    break;
            }

            return convertedAmplitude;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns the torque for the next try and reports through anotherTryRequired whether the
        /// loop should continue. Iteration stops when a torque limit blocks further correction or
        /// the error is within the permitted band.
        /// </summary>
        private double GetTorqueForNextPoint(int tryNumber, double setAmplitude, double testAmplitude, double appliedTorque, out bool anotherTryRequired)
        {
            double torque = appliedTorque;
            anotherTryRequired = true;

            DoubleRange limits = new DoubleRange(0.1, 10.0);
            // The correction is clamped to 0.1–10. For example, a target of 0.01 with a
            // measurement of 0.005 gives a multiplier of 2, so 100 becomes 200. A measurement of
            // 0.0005 gives 20, which is clamped to 10.
            double errorMultiplier = limits.LimitValue(setAmplitude/testAmplitude);
            torque = torque*errorMultiplier;

            Trace.WriteLine("Amplitude now ampl " + testAmplitude + " (" + (setAmplitude / testAmplitude) + " errormult " + errorMultiplier + " new torque " + torque + " applied torque " + appliedTorque);

            // No further try can help when more amplitude is needed but the applied torque is
            // already at or above MaxTorque.
            if (testAmplitude < setAmplitude && appliedTorque >= MaxTorque)
            {
                Trace.WriteLine("Amplitude < setamplitude - torque greater than max");
                anotherTryRequired = false;
            }
            else if (testAmplitude > setAmplitude && appliedTorque <= LowerTorqueLimit)
            {
                Trace.WriteLine("Amplitude > setamplitude - torque less than min\n");
                anotherTryRequired = false;
            }
            else
            {
                // Calculate the error allowed in this pass
                double permittedError = ((tryNumber + 1)*(StrainTolerance/100.0)*setAmplitude) + 1e-6;

                Trace.WriteLine("Permitted error " + permittedError);

                if (Math.Abs(setAmplitude - testAmplitude) < permittedError)
                {
                    Trace.WriteLine("Within tolerance\n");
                    anotherTryRequired = false;
                }
            }

            return torque;
        }

        private void InitializeInitialTorque()
        {
            double torque;
            double frequency;
            if (GetLastTorqueFromPreviousStep(out torque, out frequency))
            {
                InitialTorque = torque;
				LastFrequency = frequency;
            }
        }
        #endregion
    }
}
