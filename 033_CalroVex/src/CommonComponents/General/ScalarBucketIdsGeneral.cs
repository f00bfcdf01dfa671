using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Contains the bucket id constants for scalars whose scope
    /// is the general buckets within a TriFile.
    /// </summary>
    public sealed class ScalarBucketIdsGeneral
    {
    }
}
