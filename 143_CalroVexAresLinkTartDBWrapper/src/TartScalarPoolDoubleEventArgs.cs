/*
 * Scalar change data for a floating-point value; the integer field is fixed at 0.
 */
namespace CalroVex.AresLink.TartDBWrapper
{
    public class TartScalarPoolDoubleEventArgs : TartScalarPoolEventArgs
    {
        public TartScalarPoolDoubleEventArgs(int id, int zone, int point, double time, double dval)
            : base(id, zone, point, time, 0, dval)
        {
        }
    }
}
