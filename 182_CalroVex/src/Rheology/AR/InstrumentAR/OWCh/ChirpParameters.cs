/*
 * Carries the inputs for ChirpGenerator.Generate as read-only values that only the constructor
 * sets. Both angular frequencies enter sin(ω·t) with t in seconds, and the phase is added inside
 * that sine.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    public struct ChirpParameters
    {
        public double TaperingParameter { get; }

        public double MaxTime { get; }
        public int MaxPoints { get; }
        public double StartAngularFrequency { get; }
        public double EndAngularFrequency { get; }

        public OWChWaveAlgorithm WaveAlgorithm { get; }
        /// <summary>
        /// Read only when WaveAlgorithm is not Original; the Original formula ends its sweep at
        /// MaxTime instead.
        /// </summary>
        public double MaxFrequencyTime { get; }

        public double phase { get; }

        public ChirpParameters(double startAngularFrequency, double endAngularFrequency, double maxTime, int maxPoints, double taperingParameter, OWChWaveAlgorithm waveAlgorithm, double maxFrequencyTime, double phaseInRadian)
        {
            StartAngularFrequency = startAngularFrequency;
            EndAngularFrequency = endAngularFrequency;
            MaxTime = maxTime;
            MaxPoints = maxPoints;
            TaperingParameter = taperingParameter;
            WaveAlgorithm = waveAlgorithm;
            MaxFrequencyTime = maxFrequencyTime;
            phase = phaseInRadian;
        }
    }
}
