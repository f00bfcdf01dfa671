/*
 * Drives a displacement-controlled chirp for an OWCh step. The constructor turns the step's
 * controlled variable into a displacement function and its motor mode into a motor-stiffness
 * function, and the overridden hooks use these for each chirp. ConfigureChirp sends the chosen
 * stiffness as a custderateb value, BeforeChirp sets speed to zero, GetAmplitude picks the
 * amplitude, StartChirp plays it, and RestoreConfiguration resets the derate. When an enabled
 * AutoStrainAdjustHandler is in the run trail, StartChirp records each successfully sent amplitude
 * on it, and GetAmplitude of a later chirp reads it back.
 */
using System;
using System.Globalization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

// ReSharper disable ParameterHidesMember

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
	internal sealed class StrainControlledChirp : Chirp
	{
		/// <summary>
		/// Built once per step, so StartChirp only has to fill in the amplitude.
		/// </summary>
		private readonly string _startChirpCommandTemplate;
		/// <summary>
		/// Maps the instrument to a displacement amplitude. For strain variables it converts using
		/// the gap current at call time, so a gap change between chirps is picked up.
		/// </summary>
		private readonly Func<ArInstrument, double> _getDisplacement;
		/// <summary>
		/// Returns the derate value for a chirp number together with any comms error; the stiffness
		/// is NaN whenever that error is set.
		/// </summary>
		private readonly Func<ArInstrument, int, (ActualCommsError commsError, double motorStiffness)> _getMotorStiffness;

		private const double MOTOR_SOFT = 0.015;
		private const double MOTOR_MED = 0.11;
		private const double MOTOR_STIFF = 1.0;

		/// <summary>
		/// Clamp bounds used only in Auto mode; the lower bound equals the Soft value.
		/// </summary>
		private const double MOTOR_AUTO_MAX = 0.5;
		private const double MOTOR_AUTO_MIN = MOTOR_SOFT;

		public StrainControlledChirp(OwchStep step)
			: base(step)
		{
			// Format fills in the waveform length, length + 1 and rate divisor. The second string
			// is appended afterwards, so its {0} survives as the amplitude placeholder.
			_startChirpCommandTemplate = string.Format(CultureInfo.InvariantCulture, "ARBPLAY 2 0 {0} {1} {2} ", WaveFormLength, WaveFormLength + 1, WaveFormRateDiv) +
				"1e-06 {0} 0 0";

			// Any controlled variable other than displacement, percent strain or strain throws, so
			// a stress- or torque-controlled step cannot be built into this class.
			switch ((ControlledOscillationVariableNoStrainRate)step.GetIntParameter(ARScalarIds.ARProcedureOscillationControlledVariable))
			{
				case ControlledOscillationVariableNoStrainRate.Displacement:
					{
						var disp = step.GetParameter(RheologyScalarIds.ProcedureOscillatoryDisplacement);
						_getDisplacement = _ => disp;
						break;
					}

				case ControlledOscillationVariableNoStrainRate.PercentStrain:
					{
						var strain = step.GetParameter(RheologyScalarIds.ProcedureOscillatoryStrainPercent);
						_getDisplacement = instrument => ArInstrumentConversion.PercentStrainToDisplacement(strain, instrument.GapControl.CurrentGap, instrument);
						break;
					}

				case ControlledOscillationVariableNoStrainRate.Strain:
					{
						var strain = step.GetParameter(RheologyScalarIds.ProcedureOscillatoryStrain);
						_getDisplacement = instrument => ArInstrumentConversion.StrainToDisplacement(strain, instrument.GapControl.CurrentGap, instrument);
						break;
					}

				default:
					throw new ArgumentOutOfRangeException("Invalid controlled variable");
			}

			switch ((MotorMode)step.GetIntParameter(ARScalarIds.ARProcedureMotorMode))
			{
				case MotorMode.Auto:
					_getMotorStiffness = (instrument, chirpNumber) =>
					{
						double sampleStiffness;
						ActualCommsError commsError;
						// Only the first chirp measures the sample with a separate oscillation at
						// the step's control frequency; later chirps reuse the sample stiffness
						// stored for the previous chirp.
						if (chirpNumber == 0)
						{
							// apply an amplitude at the lowest control frequency to calculate the sample stiffness
							var amplitude = _getDisplacement(instrument);
							var controlFrequency = step.ControlFrequency;

							(commsError, sampleStiffness) = GetStiffnessFromOscillation(instrument, controlFrequency, amplitude);
						}
						else
						{
							sampleStiffness = Step.GetControlSampleStiffness(chirpNumber - 1);
							commsError = ActualCommsError.NoError;
						}

						if (!commsError.IsNoError)
						{
							return (commsError, double.NaN);
						}

						// choose a compliance such that
						// the motor derate produces an acceptable range of optimal displacements
						var motorStiffness = Math.Sqrt(sampleStiffness) * 0.2;
						// Example: sample stiffness 4 gives sqrt 2 × 0.2 = 0.4, which is inside
						// the bounds; 100 gives 2, clamped down to 0.5; 0.001 gives about 0.0063,
						// raised to 0.015.
						motorStiffness = Math.Min(MOTOR_AUTO_MAX, motorStiffness);
						motorStiffness = Math.Max(MOTOR_AUTO_MIN, motorStiffness);
						MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, NotificationIdentifiers.ARCodedNotifications.AR_CUSTOM_RUNTIME_NOTIFICATION, $"sample stiffness: {sampleStiffness}, motor stiffness: {motorStiffness}");

						return (commsError, motorStiffness);
					};
					break;

				case MotorMode.Soft:
					_getMotorStiffness = (_, chirpNumber) => (ActualCommsError.NoError, MOTOR_SOFT);
					break;

				case MotorMode.Medium:
					_getMotorStiffness = (_, chirpNumber) => (ActualCommsError.NoError, MOTOR_MED);
					break;

				case MotorMode.Stiff:
					_getMotorStiffness = (_, chirpNumber) => (ActualCommsError.NoError, MOTOR_STIFF);
					break;

				default:
					throw new ArgumentOutOfRangeException("Invalid motor mode");
			}
		}

		/// <summary>
		/// From the second chirp onward, with an enabled AutoStrainAdjustHandler, the previous
		/// chirp's torque goes into the handler and its CommandedDisplacement becomes the
		/// amplitude. Otherwise, including chirp 0, the configured displacement is used and no
		/// error is returned.
		/// </summary>
		public override ActualCommsError GetAmplitude(ArInstrument instrument, int chirpNumber, out double amplitude)
		{
			AutoStrainAdjustHandler autoStrainAdjustHandler;
			var gap = instrument.GapControl.CurrentGap;
			if (chirpNumber > 0 && (autoStrainAdjustHandler = Step.RunTrail.FindLastItem(-2) as AutoStrainAdjustHandler) != null && autoStrainAdjustHandler.Enabled)
			{
				var torque = Step.GetControlOscillatoryTorque(chirpNumber - 1);
				var error = autoStrainAdjustHandler.BeforePoint(chirpNumber, Step, torque, double.NaN, gap.GapForConversion, out var skipSample);

				var commandedStrain = autoStrainAdjustHandler.CommandedDisplacement;
				// A NaN commanded value falls back to the configured displacement.
				amplitude = double.IsNaN(commandedStrain) ? _getDisplacement(instrument) : commandedStrain;

				MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, NotificationIdentifiers.ARCodedNotifications.AR_CUSTOM_RUNTIME_NOTIFICATION, $"AutoStain: controlled torque: {torque} Nm, new amplitude {commandedStrain} rad");

				return error;
			}
			else
			{
				amplitude = _getDisplacement(instrument);
				return ActualCommsError.NoError;
			}
		}



		public override ActualCommsError StartChirp(ArInstrument instrument, double amplitude)
		{
			var chirpCommand = string.Format(_startChirpCommandTemplate, CommsRequest.FormatValueForComms(amplitude));
			var error = instrument.SendCommsRequest(chirpCommand, CommsRequestFlags.ThrowExceptionOnCommsError);

			if (Step.RunTrail.FindLastItem(-2) is AutoStrainAdjustHandler autoStrainAdjustHandler && autoStrainAdjustHandler.Enabled && error.IsNoError)
			{
				// Stored as a magnitude and only after a successful send, so the handler's next
				// BeforePoint works from the amplitude that was sent.
				autoStrainAdjustHandler.CommandedDisplacement = Math.Abs(amplitude);
			}

			return error;
		}

		public override ActualCommsError BeforeChirp(ArInstrument instrument)
		{
			return instrument.SendCommsRequest("set speed 0", CommsRequestFlags.ThrowExceptionOnCommsError);
		}

		/// <summary>
		/// Sends nothing and returns the lookup's error when getting the stiffness fails, which
		/// includes Auto mode's measuring oscillation on chirp 0.
		/// </summary>
		public override ActualCommsError ConfigureChirp(ArInstrument instrument, int chirpNumber)
		{
			var (commsError, motorStiffness) = _getMotorStiffness(instrument, chirpNumber);
			return commsError.IsNoError
				? instrument.SendCommsRequest($"custderateb {CommsRequest.FormatValueForComms(motorStiffness)}", CommsRequestFlags.ThrowExceptionOnCommsError)
				: commsError;
		}

		public override ActualCommsError RestoreConfiguration(ArInstrument instrument)
		{
			// Sent without the throw flag, so a failure here comes back as the returned error.
			return instrument.SendCommsRequest("custderateb -1");
		}

		/// <summary>
		/// Each setup command that fails returns at once with NaN stiffness. Settle and sample
		/// times are both three periods of the control frequency, for example 6 s each at 0.5 Hz.
		/// </summary>
		public static (ActualCommsError commsError, double sampleStiffness) GetStiffnessFromOscillation(ArInstrument instrument, double controlFrequency, double amplitude)
		{
			var commsError = instrument.SendNewValue("SET FREQ", controlFrequency, CommsRequestFlags.ThrowExceptionOnCommsError);
			if (!commsError.IsNoError)
			{
				return (commsError, double.NaN);
			}

			commsError = instrument.SendNewValue("SET OAMP", amplitude, CommsRequestFlags.ThrowExceptionOnCommsError);
			if (!commsError.IsNoError)
			{
				return (commsError, double.NaN);
			}

			commsError = instrument.SendNewValue("OSCTYPE", 3, CommsRequestFlags.ThrowExceptionOnCommsError);
			if (!commsError.IsNoError)
			{
				return (commsError, double.NaN);
			}

			commsError = instrument.SendNewValue("SET SETTLE", 3 / controlFrequency, CommsRequestFlags.ThrowExceptionOnCommsError);
			if (!commsError.IsNoError)
			{
				return (commsError, double.NaN);
			}

			commsError = instrument.SendNewValue("SET SAMPLE", 3 / controlFrequency, CommsRequestFlags.ThrowExceptionOnCommsError);
			if (!commsError.IsNoError)
			{
				return (commsError, double.NaN);
			}

			var point = new ArStandardOscillationPoint(instrument);
			var oscError = point.DoPoint();

			// The oscillation is aborted whether or not the point succeeded, and a failed abort is
			// reported ahead of the point's own error.
			commsError = instrument.SendCommsRequest("OSCABORT");
			if (!commsError.IsNoError)
			{
				return (commsError, double.NaN);
			}

			if (!oscError.IsNoError)
			{
				return (oscError, double.NaN);
			}

			var torque = point.GetOscillatoryTorque(0);
			var strain = point.GetOscillatoryDisplacement(0);

			// Stiffness is the first result's torque over its displacement, e.g. 2e-4 / 1e-3 =
			// 0.2.
			return (ActualCommsError.NoError, torque / strain);
		}
	}
}
