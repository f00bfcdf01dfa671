namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Scalar Ids for CommonComponents.General.General
    /// </summary>
    public sealed class ScalarBucketIdsGeneral
    {
    }
}
