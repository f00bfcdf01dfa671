/*
 * Scalar change data for an integer value; the floating-point field is set to NaN.
 */
namespace CalroVex.AresLink.TartDBWrapper
{
    public class TartScalarPoolIntEventArgs : TartScalarPoolEventArgs
    {
        public TartScalarPoolIntEventArgs(int id, int zone, int point, double time, int ival)
            : base(id, zone, point, time, ival, double.NaN)
        {
        }
    }
}
