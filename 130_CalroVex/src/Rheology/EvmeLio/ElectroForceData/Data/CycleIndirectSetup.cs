namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Class used to hold the block's cycle indirect setup data
    /// </summary>
    public class CycleIndirectSetup
    {
        /// <summary>
        /// Constructs a setup for a cycle indirect block section.
        /// </summary>
        /// <param name="directLevel1">Value of the first direct level.</param>
        /// <param name="directLevel2">Value of the second direct level.</param>
        /// <param name="indirectLevel1">Value of the first indirect level.</param>
        /// <param name="indirectLevel2">Value of the second indirect level.</param>
        /// <param name="frequency">The wave form frequency.</param>
        /// <param name="cycles">The number of cycles.</param>
        /// <param name="blockChannel">The block's channel step.</param>
        public CycleIndirectSetup( double directLevel1, double directLevel2, double indirectLevel1, double indirectLevel2, double frequency, int cycles, int blockChannel )
        {
            // Stored unchecked. Cycles and BlockChannel are not range-checked and Frequency is not
            // checked for sign.
            DirectLevel1 = directLevel1;
            DirectLevel2 = directLevel2;
            IndirectLevel1 = indirectLevel1;
            IndirectLevel2 = indirectLevel2;
            Frequency = frequency;
            Cycles = cycles;
            // Kept here as well as in the owning BlockSetup's Step. Nothing shown keeps the two in
            // agreement.
            BlockChannel = blockChannel;
        }

        /// <summary>
        /// Gets the value of the first direct level.
        /// </summary>
        /// <value>
        /// The value of the first direct level.
        /// </value>
        public double DirectLevel1 { get; }

        /// <summary>
        /// Gets the value of the second direct level.
        /// </summary>
        /// <value>
        /// The value of the second direct level.
        /// </value>
        public double DirectLevel2 { get; }

        /// <summary>
        /// Gets the value of the first indirect level.
        /// </summary>
        /// <value>
        /// The value of the first indirect level.
        /// </value>
        public double IndirectLevel1 { get; }

        /// <summary>
        /// Gets the value of the second indirect level.
        /// </summary>
        /// <value>
        /// The value of the second indirect level.
        /// </value>
        public double IndirectLevel2 { get; }

        /// <summary>
        /// Gets the frequency.
        /// </summary>
        /// <value>
        /// The frequency.
        /// </value>
        public double Frequency { get; }

        /// <summary>
        /// Gets the number of cycles.
        /// </summary>
        /// <value>
        /// The number of cycles.
        /// </value>
        public int Cycles { get; }

        /// <summary>
        /// Gets the block's channel step.
        /// </summary>
        /// <value>
        /// The block's channel step.
        /// </value>
        public int BlockChannel { get; }
    }
}
