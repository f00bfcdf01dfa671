/*
 * Names the two kinds of curve manipulation: ShiftRotate and Model.
 */
namespace Trios.Analysis
{
    public enum CurveManipulationType
    {
        ShiftRotate,
        Model
    }
}
