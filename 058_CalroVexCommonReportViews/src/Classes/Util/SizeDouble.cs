/*
 * Mutable double size; IsEmpty is true only when both sides are exactly zero, so 0 by 5 is not
 * empty.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    class SizeDouble : ISize<double>
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public bool IsEmpty => Width == 0 && Height == 0;
    }
}
