/*
 * Flag set of gap checks; each member is one bit, so checks combine, and None is zero.
 */
namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    [System.Flags]
    public enum GapCheckType : int
    {
        None = 0,
        GapDefined = 1 << 0,
        InTolerance = 1 << 1,
        RotationalGapPositionCheck = 1 << 2,
        Compression = 1 << 3
    }
}
