/*
 * Drives a torque-controlled chirp for an OWCh step. The constructor turns the step's stress or
 * torque setting into a function giving the torque amplitude, and the overridden hooks use it for
 * each chirp. BeforeChirp sets torque to zero, GetAmplitude chooses the amplitude, and StartChirp
 * plays it through a preformatted command; configuring and restoring send nothing. An enabled
 * AutoStressAdjustHandler in the run trail links chirps, because StartChirp records each
 * successfully sent amplitude on it and GetAmplitude of a later chirp reads it back.
 */
using System;
using System.Globalization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Conditioning;
using CalroVex.Utils;

// ReSharper disable ParameterHidesMember

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
	internal sealed class StressControlledChirp : Chirp
	{
		private readonly string _startChirpCommandTemplate;
		private readonly Func<ArInstrument, double> _getTorque;

		public StressControlledChirp(OwchStep step)
			: base(step)
		{
			// The waveform fields are formatted now. The appended part keeps its {0} as the torque
			// amplitude placeholder for StartChirp.
			_startChirpCommandTemplate = string.Format(CultureInfo.InvariantCulture, "ARBPLAY 1 0 {0} {1} {2} ", WaveFormLength, WaveFormLength + 1, WaveFormRateDiv) +
				"{0} 0.01 0 0";

			switch ((ControlledOscillationVariableNoStrainRate)step.GetIntParameter(ARScalarIds.ARProcedureOscillationControlledVariable))
			{
				case ControlledOscillationVariableNoStrainRate.Torque:
					{
						var torque = step.GetParameter(RheologyScalarIds.ProcedureOscillatoryTorque);
						_getTorque = _ => torque;
						break;
					}

				case ControlledOscillationVariableNoStrainRate.Stress:
					{
						var stress = step.GetParameter(RheologyScalarIds.ProcedureOscillatoryStress);
						// Stress is converted with the gap current at call time, not the gap at
						// construction.
						_getTorque = instrument => ArInstrumentConversion.StressToTorque(stress, instrument.GapControl.CurrentGap, instrument);
						break;
					}

				default:
					// Strain-type controlled variables throw here.
					throw new ArgumentOutOfRangeException("Invalid controlled variable");
			}
		}

		public override ActualCommsError GetAmplitude(ArInstrument instrument, int chirpNumber, out double amplitude)
		{
			AutoStressAdjustHandler autoStressAdjustHandler;
			var gap = instrument.GapControl.CurrentGap;
			// The handler path is used only from the second chirp onward. It passes the previous
			// chirp's displacement with a NaN torque, and uses the handler's CommandedTorque.
			if (chirpNumber > 0 &&
				(autoStressAdjustHandler = Step.RunTrail.FindLastItem(-4) as AutoStressAdjustHandler) != null &&
				autoStressAdjustHandler.Enabled)
			{
				var strain = Step.GetControlOscillatoryDisplacement(chirpNumber - 1);
				var error = autoStressAdjustHandler.BeforePoint(chirpNumber, Step, double.NaN, strain, gap.GapForConversion, out var skipSample);

				var commandedTorque = autoStressAdjustHandler.CommandedTorque;
				// A NaN commanded torque falls back to the configured torque.
				amplitude = double.IsNaN(commandedTorque) ? _getTorque(instrument) : commandedTorque;

				MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, NotificationIdentifiers.ARCodedNotifications.AR_CUSTOM_RUNTIME_NOTIFICATION, $"AutoStress: controlled displacement: {strain} rad, new amplitude {commandedTorque} Nm");

				return error;
			}
			else
			{
				amplitude = _getTorque(instrument);
				return ActualCommsError.NoError;
			}
		}
		
		public override ActualCommsError StartChirp(ArInstrument instrument, double amplitude)
		{
			var chirpCommand = string.Format(_startChirpCommandTemplate, CommsRequest.FormatValueForComms(amplitude));
			var error = instrument.SendCommsRequest(chirpCommand, CommsRequestFlags.ThrowExceptionOnCommsError);

			if (Step.RunTrail.FindLastItem(-4) is AutoStressAdjustHandler autoStressAdjustHandler && autoStressAdjustHandler.Enabled && error.IsNoError)
			{
				// Recorded as a magnitude and only after a successful send, so the next
				// GetAmplitude starts from the torque that was sent.
				autoStressAdjustHandler.CommandedTorque = Math.Abs(amplitude);
			}

			return error;
		}

		public override ActualCommsError BeforeChirp(ArInstrument instrument)
		{
			return instrument.SendCommsRequest("set torque 0", CommsRequestFlags.ThrowExceptionOnCommsError);
		}

		/// <summary>
		/// No motor derate is sent under torque control, so RestoreConfiguration has nothing to
		/// undo.
		/// </summary>
		public override ActualCommsError ConfigureChirp(ArInstrument instrument, int chirpNumber)
		{
			return ActualCommsError.NoError;
		}

		public override ActualCommsError RestoreConfiguration(ArInstrument instrument)
		{
			return ActualCommsError.NoError;
		}
	}
}
