namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Class used to hold the Block waveform data
    /// </summary>
    public class BlockWaveformSetup
    {
        /// <summary>
        /// Constructs a waveform setup class
        /// </summary>
        /// <param name="level1">Sets the minimum value of the waveform</param>
        /// <param name="level2">Sets the maximum value of the waveform</param>
        /// <param name="cycles">Sets the number of cycles to run</param>
        /// <param name="frequency">Sets the frequency in hertz</param>
        public BlockWaveformSetup(double level1, double level2, int cycles, double frequency)
        {
            // Stored unchecked. Nothing here requires Level1 to be at or below Level2, or
            // Frequency to be positive.
            Level1 = level1;
            Level2 = level2;
            Cycles = cycles;
            Frequency = frequency;
        }

        /// <summary>
        /// Minimum value of the waveform in Newtons
        /// </summary>
        public double Level1 { get; }

        /// <summary>
        /// Maximum value of the waveform in Newtons
        /// </summary>
        public double Level2 { get; }

        /// <summary>
        /// Number of cycles to run
        /// </summary>
        public int Cycles { get; }

        /// <summary>
        /// Waveform frequency in Hertz
        /// </summary>
        public double Frequency { get; }
    }
}
