/*
 * Mutable pair of a requested object and an allow flag, which starts false.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    class Request<T> : IRequest<T>
    {
        public T Object { get; set; }
        public bool AllowRequest { get; set; }
    }
}
