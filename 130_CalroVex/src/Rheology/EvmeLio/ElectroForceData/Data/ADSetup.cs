namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Class used to hold the A/D setup data
    /// </summary>
    public class ADSetup
    {
        /// <summary>
        /// Constructs an A/D setup class
        /// </summary>
        public ADSetup( int adMoverInputChannel )
        {
            // The value is stored unchecked and cannot change after construction.
            AdMoverInputChannel = adMoverInputChannel;
        }

        /// <summary>
        /// The AD Mover input channel
        /// </summary>
        public int AdMoverInputChannel { get; }

    }
}
