using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.InstrumentARComms;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh

{
	internal sealed class OwchStepScalarHandler : OscillationStepScalarHandler
	{
		public OwchStepScalarHandler(ArProcedureScalarHandler handler)
			: base(handler)
		{
		}

		public override void ProcedureCreated(ScalarBucket scalarBucket)
		{
			base.ProcedureCreated(scalarBucket);
		}

		protected override void ProcedureFrequencyListChanged(Guid scalarId, GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket)
		{
			base.ProcedureFrequencyListChanged(scalarId, definition, indexInDefinition, scalarBucket);

			// The control frequency is the geometric mean of the frequency extremes.
			var (lowControlledFrequency, highControlledFrequency, procedureCompletionTime) = GetChirpRange(scalarBucket);

					// set the status bar completion time value
			scalarBucket[RheologyScalarIds.ProcedureTotalLengthOfSignal].SetValue(procedureCompletionTime);

			// Geometric mean of the range ends, e.g. 0.1 Hz and 10 Hz give 1 Hz; the angular value
			// below is this times 2π, about 6.283 rad/s.
			var controlFrequency = Math.Sqrt(lowControlledFrequency * highControlledFrequency);
			scalarBucket[RheologyScalarIds.ProcedureOwchControlFrequency].SetValue(controlFrequency);
			scalarBucket[RheologyScalarIds.ProcedureOwchControlAngularFrequency].SetValue(controlFrequency * 2 * Math.PI);

		}

		/// <summary>
		/// Called when a scalar changes
		/// </summary>
		/// <param name="scalarBucket">The bucket of scalars</param>
		/// <param name="scalarId">The ID of the scalar that changed</param>
		/// <param name="scalarIndex">The index of the scalar that changed (this can be -1 in some cases such as a value list where no element has been specified)</param>
		public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
		{
			base.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);

			// The control frequency is the geometric mean of the frequency extremes.
			if (scalarId == RheologyScalarIds.ProcedureFrequency ||
				scalarId == RheologyScalarIds.ProcedureEndFrequency ||
				scalarId == RheologyScalarIds.ProcedureWaitingTime ||
				scalarId == RheologyScalarIds.ProcedureFrequencyTypeSelect ||
				scalarId == RheologyScalarIds.ProcedureDiscreteFrequencies ||
                scalarId == RheologyScalarIds.ProcedureDiscreteAngularFrequencies)
			{
				// Every one of these settings feeds the range or the length, so both the
				// completion time and the control frequency are recomputed together.
				var (procedureLowFrequencyRadians, procedureHighFrequencyRadians, procedureCompletionTime) = GetChirpRange(scalarBucket);

				// set the status bar completion time value
				scalarBucket[RheologyScalarIds.ProcedureTotalLengthOfSignal].SetValue(procedureCompletionTime);

				var controlFrequency = Math.Sqrt(procedureLowFrequencyRadians * procedureHighFrequencyRadians);
				scalarBucket[RheologyScalarIds.ProcedureOwchControlFrequency].SetValue(controlFrequency);
				scalarBucket[RheologyScalarIds.ProcedureOwchControlAngularFrequency].SetValue(controlFrequency * 2 * Math.PI);
			}
			else if(scalarId == RheologyScalarIds.ProcedureOversamplingFactor)
			{
				// The oversampling factor only scales the signal length, so the control frequency
				// is left as it is.
				var (_, _, procedureCompletionTime) = GetChirpRange(scalarBucket);

				// set the status bar completion time value
				scalarBucket[RheologyScalarIds.ProcedureTotalLengthOfSignal].SetValue(procedureCompletionTime);
			}
			else if (scalarId == ARScalarIds.ARProcedureOscillationControlledVariable)
			{
				var (procedureLowFrequencyRadians, procedureHighFrequencyRadians, procedureCompletionTime) = GetChirpRange(scalarBucket);

				// set the status bar completion time value
				scalarBucket[RheologyScalarIds.ProcedureTotalLengthOfSignal].SetValue(procedureCompletionTime);

				var controlFrequency = Math.Sqrt(procedureLowFrequencyRadians * procedureHighFrequencyRadians);
				scalarBucket[RheologyScalarIds.ProcedureOwchControlFrequency].SetValue(controlFrequency);
				scalarBucket[RheologyScalarIds.ProcedureOwchControlAngularFrequency].SetValue(controlFrequency * 2 * Math.PI);

				// The correlation variable is the one that is not controlled: displacement is
				// measured under stress or torque control, torque under strain or displacement
				// control.
				var AROscillationControlledVariable = (ControlledOscillationVariableNoStrainRate)scalarBucket[ARScalarIds.ARProcedureOscillationControlledVariable].GetInt();

				if (AROscillationControlledVariable == ControlledOscillationVariableNoStrainRate.Stress ||
					AROscillationControlledVariable == ControlledOscillationVariableNoStrainRate.Torque)
				{
					scalarBucket[RheologyScalarIds.ProcedureOwchCorrelationVariable].SetValue((int)OwchCorrelationVariable.Displacement);
				}
				else
				{
					scalarBucket[RheologyScalarIds.ProcedureOwchCorrelationVariable].SetValue((int)OwchCorrelationVariable.Torque);
				}
			}
			else if (scalarId == ARScalarIds.ARProcedureShearRelaxationType)
			{
				var shearRelaxationType = scalarBucket[ARScalarIds.ARProcedureShearRelaxationType].GetInt();

				// If ARScalarIds.ARProcedureShearRelaxationType is less than 2, the motor mode is set to the value of the option.

				if (shearRelaxationType < 2)
				{
					scalarBucket[ARScalarIds.ARProcedureShearRelaxationMotorMode].SetValue(shearRelaxationType);
				}
			}
		}

		/// <summary>
		/// calculates from the scalars supplied the low frequency, high frequency and total length in seconds
		/// </summary>
		/// <param name="procedureScalars"></param>
		/// <returns>low frequency Hz, hi frequency Hz, total length in seconds</returns>
		public static (double lowFrequency, double highFrequency, double length) GetChirpRange(ScalarBucket procedureScalars)
		{
			var frequencyType = (FrequencyRampType)procedureScalars[RheologyScalarIds.ProcedureFrequencyTypeSelect].GetInt();

			double lowHz, highHz;

			if (frequencyType == FrequencyRampType.Discrete)
			{
				// A known user interface error allows an oscillatory sweep to be run with no applied terms.
				// If there is nothing in the list, we need to prevent an index out of range error.
				var discreteSigSizes = procedureScalars[RheologyScalarIds.ProcedureDiscreteFrequencies];
				// An empty discrete list returns all zeros, which makes the control frequency zero
				// instead of throwing on the first element.
				if (discreteSigSizes.Count == 0)
				{
					return (0.0, 0.0, 0.0);
				}
				else
				{
					//This code may have to search for the min and max frequency in the user entered element, since the user may enter them in any order.
					lowHz = highHz = discreteSigSizes.GetDouble();

					// Starts at 1 because element 0 already seeded both the low and the high
					// value.
					for (int i = 1, ilim = discreteSigSizes.Count; i < ilim; i++)
					{
						var nextHz = discreteSigSizes.GetDouble(i);
						lowHz = Math.Min(nextHz, lowHz);
						highHz = Math.Max(nextHz, highHz);
					}
				}
			}
			else
			{
				lowHz = procedureScalars[RheologyScalarIds.ProcedureFrequency].GetDouble();
				highHz = procedureScalars[RheologyScalarIds.ProcedureEndFrequency].GetDouble();
			}

			// For types past Continuous the length is one period of the lowest frequency, e.g. 0.1
			// Hz gives 10 s; under stress or torque control the waiting time is subtracted from
			// that.
			if (frequencyType > FrequencyRampType.Continuous)
			{
				var AROscillationControlledVariable = (ControlledOscillationVariableNoStrainRate)procedureScalars[ARScalarIds.ARProcedureOscillationControlledVariable].GetInt();
				if (AROscillationControlledVariable == ControlledOscillationVariableNoStrainRate.Stress ||
					AROscillationControlledVariable == ControlledOscillationVariableNoStrainRate.Torque)
				{
					return (
						lowFrequency: lowHz,
						highFrequency: highHz,
						(1.0 / Math.Min(lowHz, highHz)) - procedureScalars[RheologyScalarIds.ProcedureWaitingTime].GetDouble());
				}
				else
				{
					return (
						lowFrequency: lowHz,
						highFrequency: highHz,
						(1.0 / Math.Min(lowHz, highHz)));
				}
			}
			else
			{
				// Continuous ramps scale one lowest-frequency period by the oversampling factor,
				// e.g. 0.1 Hz with a factor of 2 gives 20 s.
				var OversampleFactor = procedureScalars[RheologyScalarIds.ProcedureOversamplingFactor].GetDouble();
				return (
						lowFrequency: lowHz,
						highFrequency: highHz,
						(1.0 / Math.Min(lowHz, highHz)) * OversampleFactor);
			}
		}
	}
}
