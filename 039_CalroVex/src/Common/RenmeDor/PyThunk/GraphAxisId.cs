/*
 * Each XAxis1 or YAxisN name is an alias that shares the value of X, YLeft, YRight, Y2Left or
 * Y2Right, so only five distinct values exist.
 */
namespace CalroVex.Common.RenmeDor.PyThunk
{
    public enum GraphAxisId { X, YLeft, YRight, Y2Left, Y2Right, XAxis1 = X, YAxis1 = YLeft, YAxis2 = YRight, YAxis3 = Y2Left, YAxis4 = Y2Right };
}
