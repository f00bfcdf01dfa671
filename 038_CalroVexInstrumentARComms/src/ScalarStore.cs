using System;

using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentARComms
{
    /// <summary>
    /// Used in processing a scalar request, this object stores temporary
    /// values for the request before storing them to the ScalarBucket
    /// </summary>
    public class ScalarStore
    {
        /// <summary>
        /// Gets/sets the scalar id for which to store the value
        /// </summary>
        public Guid ScalarId { get; set; }

        /// <summary>
        /// Gets/sets the received value from the instrument
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Gets/sets the storage type of the value
        /// </summary>
        public ValueStorageType StorageType { get; set; }
    }
}
