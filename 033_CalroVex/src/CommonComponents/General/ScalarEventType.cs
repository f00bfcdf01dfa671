namespace CalroVex.CommonComponents.General;

/// <summary>
/// ScalarEventType may supply extra values to event handlers.
/// </summary>
public enum ScalarEventType
{
    /// <summary>
    /// The Bucket forms are used when the bucket is known, and the Pool forms when only the pool is
    /// known.
    /// </summary>
    ScalarChangedInBucket, // if context is already known.
    ScalarChangedInPool, // if context is not already known.
    ScalarArrayAugmentedInBucket,
    ScalarArrayDiminishedInBucket,
    ScalarArrayAugmentedInPool, // if context is not already known.
    ScalarArrayDiminishedInPool, // if context is not already known.
    ScalarVisibilityChangedInBucket,
    ScalarVisibilityChangedInPool,
    ScalarVisibilityChanged,
    ScalarBucketAdded,
    ScalarBucketRemoved,
    /// <summary>
    /// New members go at the end, because the implicit numbers shift if members are inserted.
    /// </summary>
    ScalarBucketsSwapped
}
