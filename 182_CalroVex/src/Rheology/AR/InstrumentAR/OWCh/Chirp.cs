using System;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentARUI.OWCh;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
	/// <summary>
	/// One chirp of an OWCh step: the waveform is generated once from the step's frequency range
	/// and length, loaded into the instrument, then played per chirp by the subclass, which
	/// chooses the controlled variable (stress or strain).
	/// </summary>
	internal abstract class Chirp
	{
		// Values of our own choosing where no scalar holds them.
		private const double TaperingParameter = 0.1;
		private const int DefaultMaxPoints = 10000;

		private readonly short[] _waveForm;

		protected Chirp(OwchStep step)
		{
			Step = step;

			var (lowHz, highHz, length) = OwchStepScalarHandler.GetChirpRange(step.Scalars);
			ChirpMinFrequency = Math.Min(lowHz, highHz);
			ChirpMaxFrequency = Math.Max(lowHz, highHz);
			ChirpDuration = length;
			// The sweep reaches the maximum frequency at the end of the chirp.
			FmaxTime = length;
			// Control (stiffness) measurements use the lowest frequency of the chirp.
			ControlFrequency = ChirpMinFrequency;

			var maxPoints = step.GetIntParameter(ARScalarIds.ArProcedureArbyWaveformNumberOfPoints);
			if (maxPoints <= 0)
				maxPoints = DefaultMaxPoints;

			_waveForm = ChirpGenerator.Generate(
				new ChirpParameters(2 * Math.PI * ChirpMinFrequency, 2 * Math.PI * ChirpMaxFrequency, ChirpDuration, maxPoints,
					TaperingParameter, OWChWaveAlgorithm.Original, FmaxTime, 0.0),
				out var rateDiv);
			WaveFormRateDiv = rateDiv;
		}

		protected OwchStep Step { get; }

		public double ChirpMinFrequency { get; }
		public double ChirpMaxFrequency { get; }
		public double ChirpDuration { get; }
		public double FmaxTime { get; }
		public double ControlFrequency { get; }

		protected int WaveFormLength => _waveForm.Length;
		protected int WaveFormRateDiv { get; }

		/// <summary>
		/// Loads the generated waveform into the instrument.
		/// </summary>
		public ActualCommsError SendWaveForm(ArInstrument instrument)
		{
			return new ArbplayWaveFormCommsRequest(_waveForm, CommsRequestFlags.ThrowExceptionOnCommsError, instrument.Comms).Request();
		}

		/// <summary>
		/// Stops a chirp that is still playing.
		/// </summary>
		public ActualCommsError StopChirp(ArInstrument instrument)
		{
			return instrument.SendCommsRequest("OSCABORT");
		}

		public abstract ActualCommsError GetAmplitude(ArInstrument instrument, int chirpNumber, out double amplitude);
		public abstract ActualCommsError StartChirp(ArInstrument instrument, double amplitude);
		public abstract ActualCommsError BeforeChirp(ArInstrument instrument);
		public abstract ActualCommsError ConfigureChirp(ArInstrument instrument, int chirpNumber);
		public abstract ActualCommsError RestoreConfiguration(ArInstrument instrument);
	}
}
