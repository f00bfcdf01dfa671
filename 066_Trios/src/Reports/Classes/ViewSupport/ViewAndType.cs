/*
 * Holds a view's Guid together with its AppViewType, and ToString renders both as one readable
 * string.
 */
using System;
using CalroVex.Utils;

namespace Trios.Reports.Classes.ViewSupport
{
    public class ViewAndType
    {
        public Guid ViewId { get; set; }
        public AppViewType ViewType { get; set; }

        public override string ToString()
        {
            return "ViewType=" + ViewType.ToString() + ", Id=" + ViewId.ToString();
        }
    }
}
