namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// A location of a row within the cache.
    /// </summary>
    internal readonly struct CacheLocation
    {
        /// <summary>
        /// The stamp of the bucket.
        /// </summary>
        public readonly int Stamp;

        /// <summary>
        /// The bucket's identifier.
        /// </summary>
        public readonly int BucketId;

        /// <summary>
        /// The section within the bucket.
        /// </summary>
        public readonly int Section;

        /// <summary>
        /// The row within the section.
        /// </summary>
        public readonly int Row;

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheLocation"/> struct.
        /// </summary>
        /// <param name="stamp">The stamp of the bucket.</param>
        /// <param name="bucketId">The bucket's identifier.</param>
        /// <param name="section">The section within the bucket.</param>
        /// <param name="row">The row within the section.</param>
        public CacheLocation( int stamp, int bucketId, int section, int row )
        {
            // Stamp is held alongside BucketId so it can be compared with the stamp of the bucket
            // currently holding that id.
            Stamp = stamp;
            BucketId = bucketId;
            Section = section;
            Row = row;
        }
    }
}
