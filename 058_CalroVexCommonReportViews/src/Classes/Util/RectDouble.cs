/*
 * Mutable rectangle stored as four edges; nothing here keeps Top below Bottom or Left below Right.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    class RectDouble : IRect<double>
    {
        public double Top { get; set; }
        public double Left { get; set; }
        public double Bottom { get; set; }
        public double Right { get; set; }
    }
}
