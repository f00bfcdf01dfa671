using System.Collections.Generic;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// A bucket of cached cycle data sections.
    /// </summary>
    internal readonly struct CacheBucket
    {
        /// <summary>
        /// The bucket's identifier.
        /// </summary>
        public readonly int BucketId;

        /// <summary>
        /// The bucket's stamp.
        /// </summary>
        public readonly int Stamp;

        /// <summary>
        /// The cycle data sections held by the bucket.
        /// </summary>
        public readonly List<ICycleData> Sections;

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheBucket"/> struct.
        /// </summary>
        /// <param name="bucketId">The bucket's identifier.</param>
        /// <param name="stamp">The bucket's stamp.</param>
        /// <param name="sections">The cycle data sections.</param>
        public CacheBucket( int bucketId, int stamp, List<ICycleData> sections )
        {
            // Sections is stored by reference. A readonly struct does not stop callers from
            // changing the list's contents.
            BucketId = bucketId;
            Stamp = stamp;
            Sections = sections;
        }
    }
}
