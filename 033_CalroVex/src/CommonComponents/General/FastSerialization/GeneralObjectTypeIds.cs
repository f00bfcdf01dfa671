/*
 * Short-typed identifiers for serialized object kinds. Members without an explicit value take the
 * previous value plus one, so Value is 8195 and CommentList is 8690.
 */
namespace CalroVex.CommonComponents.General.FastSerialization;

public enum GeneralObjectTypeIds : short
{
    None = 0,
    EndOfObject = 1,
    Scalar = 8194,
    Value,
    ISerializable,
    SuperList,
    ValueList,
    SuperValue,
    ScalarList,
    ScalarListSingleId,
    ScalarBucket = 8208,
    ScalarPool,
    VSuperValue,
    FontSettings,
    Metadata,
    MetadataEx,
    Comment = 8689,
    CommentList,
    ScalarDefinition,
    ScalarDefinitions,
    GraphAxisDefaultsCollection,
    GraphAxisDefaults,
    PointRange,
    PointRangeCollection,
    ProcScalar = 10497,
}
