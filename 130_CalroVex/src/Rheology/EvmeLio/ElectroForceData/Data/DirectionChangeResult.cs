namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Returned when a direction change is located in the cache.
    /// </summary>
    internal readonly struct DirectionChangeResult
    {
        /// <summary>
        /// Stores the three fields as given; Location has meaning only when found is true.
        /// </summary>
        public DirectionChangeResult(bool found, double value, CacheLocation location)
        {
            this.Found = found;
            this.Value = value;
            this.Location = location;
        }

        /// <summary>
        /// When false the current location of the data requires reading a new block to get the requested information
        /// otherwise this completely determines where the requested Data point is located without going into the test file.
        /// </summary>
        public readonly bool Found;

        /// <summary>
        /// When Found is true, then this is the value being requested, edge of the next block, when false.
        /// </summary>
        public readonly double Value;

        /// <summary>
        /// When Found is true, this is the speciic location within the current block of data that contains the edge information.
        /// </summary>
        public readonly CacheLocation Location;
    }
}
