/*
 * Integer codes for cursor adjustments: Rotate is 0 and AnchorOrShift is 1.
 */
namespace Trios.Analysis
{
    public struct AdjustCursor
    {
        public const int Rotate = 0;
        public const int AnchorOrShift = 0x1;
    }
}
