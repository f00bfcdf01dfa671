/*
 * Mutable integer point; both coordinates start at zero.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    class PointInt : IPoint<int>
    {
        public int X { get; set; }
        public int Y { get; set; }
    }
}
