/*
 * Three offset choices for a dimension change; None is the default, since it has value 0.
 */
namespace CalroVex.PublicInterfaces.Settings
{
    public enum DimensionChangeOffsetEnum
    {
        None   = 0,
        Zero   = 1,
        SizeAt25   = 2,
    }
}
