/*
 * Read-only graph-object set: enumerate it, test membership, and hear Added/Removed through plain
 * EventArgs that carry no item.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface IReadOnlyGraphObjectCollection : IEnumerable<IGraphBaseObject>
    {
        bool Contains(IGraphBaseObject graphObject);

        event EventHandler Added;
        event EventHandler Removed;
    }
}
