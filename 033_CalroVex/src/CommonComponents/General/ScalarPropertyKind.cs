namespace CalroVex.CommonComponents.General;

/// <summary>
/// The event type numbers that the scalar event arguments pass to <see cref="SingleEventArgs"/>:
/// each is the number of the matching <see cref="ScalarEventType"/>.
/// </summary>
public static class ScalarPropertyKind
{
    public const int Value = (int)ScalarEventType.ScalarChangedInPool;
    public const int ValueInBucket = (int)ScalarEventType.ScalarChangedInBucket;
    public const int ArrayAugmented = (int)ScalarEventType.ScalarArrayAugmentedInPool;
    public const int ArrayAugmentedInBucket = (int)ScalarEventType.ScalarArrayAugmentedInBucket;
    public const int ArrayDiminishedInBucket = (int)ScalarEventType.ScalarArrayDiminishedInBucket;
    public const int ArrayDiminished = (int)ScalarEventType.ScalarArrayDiminishedInPool;
    public const int VisibilityInBucket = (int)ScalarEventType.ScalarVisibilityChangedInBucket;
    public const int VisibilityInPool = (int)ScalarEventType.ScalarVisibilityChangedInPool;
    public const int BucketAdded = (int)ScalarEventType.ScalarBucketAdded;
    public const int BucketRemoved = (int)ScalarEventType.ScalarBucketRemoved;
    public const int BucketsSwapped = (int)ScalarEventType.ScalarBucketsSwapped;
}
